/*
 * Supplies the connection handling and CRUD that every repository here inherits. The constructor
 * resolves a named connection string once. Each operation then goes through RunAsync, which opens
 * a fresh SQLite connection, runs the work and disposes the connection, so no connection is shared
 * between calls. The protected helpers let subclasses run raw SQL through Dapper under the same
 * rules.
 */
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Data;
using System.Data.Common;
using System.IO;
using System.Threading.Tasks;
using Dapper;
using DapperExtensions;
using Mono.Data.Sqlite;
using Melvanex.DataAccess.Exceptions;
using Melvanex.DataAccess.Extensions;

namespace Melvanex.DataAccess.Repositories
{
    /// <summary>
    /// CRUD from the class maps over a SQLite connection string from the configuration; every DbException becomes a DatabaseException.
    /// </summary>
    public abstract class Repository<TEntity> : IRepository<TEntity> where TEntity : class
    {
        private readonly string _connectionString;

        protected Repository(string connectionStringName)
        {
            // A DataDirectory value set on the AppDomain takes precedence; otherwise App_Data
            // under the base directory is used.
            var dataDirectory = AppDomain.CurrentDomain.GetData("DataDirectory") as string
                ?? Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "App_Data");
            // Trailing slashes are trimmed and exactly one separator is added, so
            // "|DataDirectory|file.db" resolves correctly whether or not the directory ended in a
            // slash. An unknown name makes the indexer return null, and this line then throws.
            _connectionString = ConfigurationManager.ConnectionStrings[connectionStringName].ConnectionString
                .Replace("|DataDirectory|", dataDirectory.TrimEnd('/', '\\') + Path.DirectorySeparatorChar);
        }

        public Task<TEntity> GetAsync(int id) => RunAsync(c => c.GetAsync<TEntity>(id));

        public Task<IEnumerable<TEntity>> GetAllAsync() => RunAsync(c => c.GetListAsync<TEntity>());

        public Task<int> InsertAsync(TEntity entity) => RunAsync(c => c.InsertAsync(entity));

        public Task<bool> UpdateAsync(TEntity entity) => RunAsync(c => c.UpdateAsync(entity));

        public Task<bool> DeleteAsync(TEntity entity) => RunAsync(c => c.DeleteAsync(entity));

        /// <summary>
        /// A new open connection with foreign keys enforced; the caller disposes it.
        /// </summary>
        protected IDbConnection OpenConnection()
        {
            var connection = new SqliteConnection(_connectionString);
            try
            {
                connection.Open();
                // SQLite turns foreign key checks off on each new connection, so they are enabled
                // here every time. busy_timeout waits up to 5000 ms for a lock before failing.
                connection.Execute("PRAGMA foreign_keys = ON; PRAGMA busy_timeout = 5000;");
                return connection;
            }
            catch (DbException e)
            {
                connection.Dispose();
                throw new DatabaseException(e.Message, e);
            }
        }

        protected async Task<T> RunAsync<T>(Func<IDbConnection, Task<T>> work)
        {
            using (var connection = OpenConnection())
            {
                try
                {
                    // The await must stay inside the using block; otherwise the connection would
                    // be disposed before the query finished. Only DbException is wrapped, and
                    // other exceptions pass through unchanged.
                    return await work(connection);
                }
                catch (DbException e)
                {
                    throw new DatabaseException(e.Message, e);
                }
            }
        }

        protected Task<IEnumerable<TEntity>> GetWhereAsync(string condition, object param = null) =>
            RunAsync(c => c.GetWhereAsync<TEntity>(condition, param));

        protected Task<IEnumerable<T>> QueryAsync<T>(string sql, object param = null) => RunAsync(c => c.QueryAsync<T>(sql, param));

        protected Task<T> QueryFirstOrDefaultAsync<T>(string sql, object param = null) =>
            RunAsync(c => c.QueryFirstOrDefaultAsync<T>(sql, param));

        protected Task<int> ExecuteAsync(string sql, object param = null) => RunAsync(c => c.ExecuteAsync(sql, param));

        /// <summary>
        /// There is nothing to release, because each connection lives only for one call.
        /// </summary>
        public void Dispose()
        {
        }
    }
}
