/*
 * Declares the per-entity CRUD that every Repository subclass offers, keyed by an int id, plus
 * Dispose from IDisposable.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Melvanex.DataAccess.Repositories
{
    public interface IRepository<TEntity> : IDisposable where TEntity : class
    {
        Task<TEntity> GetAsync(int id);
        Task<IEnumerable<TEntity>> GetAllAsync();
        Task<int> InsertAsync(TEntity entity);
        Task<bool> UpdateAsync(TEntity entity);
        Task<bool> DeleteAsync(TEntity entity);
    }
}
