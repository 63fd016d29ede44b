/*
 * Contract for looking up documentation text for a type or for one of its members.
 */
using System;
using System.Reflection;

namespace Melvanex.API.Areas.HelpPage.ModelDescriptions
{
    public interface IModelDocumentationProvider
    {
        string GetDocumentation(MemberInfo member);

        string GetDocumentation(Type type);
    }
}
