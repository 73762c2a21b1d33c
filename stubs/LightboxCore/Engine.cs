// Stands in for the association engine library: Engine, the engine's services and each project's repositories.
using System;
using System.Collections.Generic;
using LightboxCore.Client;
using LightboxCore.Model;
using LightboxCore.Repository;
using LightboxCore.Services;

namespace LightboxCore
{
    public static class Engine
    {
        private static readonly Dictionary<string, Dictionary<Type, object>> _projects = new Dictionary<string, Dictionary<Type, object>>();

        public static ILightboxClient Client { get; set; }
        public static IForgeGateway ForgeGateway { get; set; }
        public static IChangesTracker ChangesTracker { get; set; }
        public static IRulesManager RulesManager { get; set; }
        public static IRulesExecutor RulesExecutor { get; set; }
        /// <summary>Makes the repositories of a project; without one no project has repositories.</summary>
        public static IRepositoryFactory RepositoryFactory { get; set; }

        /// <summary>The project's repository of T, made on first use; null without a factory or project id.</summary>
        public static IRepository<T> GetRepository<T>(string projectId)
        {
            if (string.IsNullOrEmpty(projectId) || RepositoryFactory == null)
                return null;
            lock (_projects)
            {
                if (!_projects.TryGetValue(projectId, out var repos))
                    _projects[projectId] = repos = new Dictionary<Type, object>();
                if (!repos.TryGetValue(typeof(T), out var repo))
                {
                    repo = RepositoryFactory.Create<T>(projectId);
                    if (repo == null)
                        return null;
                    repos[typeof(T)] = repo;
                }
                return (IRepository<T>)repo;
            }
        }

        public static IAssociationsRepository GetAssociationsRepository(string projectId) => GetRepository<Association>(projectId) as IAssociationsRepository;
        public static IReferencesRepository GetReferencesRepository(string projectId) => GetRepository<Reference>(projectId) as IReferencesRepository;
        public static IElementsGroupsRepository GetElementsGroupsRepository(string projectId) => GetRepository<ElementsGroup>(projectId) as IElementsGroupsRepository;
        public static IChangesRepository GetChangesRepository(string projectId) => GetRepository<ChangeInfo>(projectId) as IChangesRepository;
        public static IRulesSetsRepository GetRulesSetRepository(string projectId) => GetRepository<RulesSet>(projectId) as IRulesSetsRepository;

        /// <summary>Drops the project's repositories; the next use starts empty ones.</summary>
        public static void CloseProject(string projectId)
        {
            if (projectId == null)
                return;
            lock (_projects)
                _projects.Remove(projectId);
        }
    }
}
