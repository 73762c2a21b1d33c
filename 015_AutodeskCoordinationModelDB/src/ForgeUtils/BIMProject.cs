/*
 * Fetches Autodesk Docs projects for a hub through the DM API proxy and maps each returned project
 * record into a flat BIMProject holding its id, name and project type. The two public async
 * methods check their ids, build a proxy for the current environment, await the call and turn any
 * failure into a Revit ApplicationException. The private overloads of the same names then do the
 * mapping. Empty ids return null instead of throwing, so callers must handle both outcomes.
 */
using System.Collections.Generic;
using System;
using System.Threading.Tasks;
using LightboxCore.DM;
using LightboxCoreImpl;
using Project = LightboxCore.DM.Project;

namespace Autodesk.CoordinationModelDB.ForgeUtils;

public class BIMProject
{
  public BIMProject()
  {
  }

  #region Properties

  public string Id { get; set; }

  public string Name { get; set; }

  public string ProjectType { get; set; }

  #endregion

  #region Methods

  public static async Task<List<BIMProject>> GetProjects(string hubId)
  {
    // A null or empty hubId yields null rather than an exception.
    if (string.IsNullOrEmpty(hubId))
    {
      return null;
    }

    // Get the projects in the specified hub from BIM360 DM API.

    Projects projects = null;
    try
    {
      // A new proxy is built on every call, aimed at the staging or production environment that
      // ForgeAddresses reports, with Authenticator.GetToken passed without being called here.
      IDMApiProxy proxy = new DMApiProxy(ForgeAddresses.Environment, Authenticator.GetToken);
      projects = await proxy.GetProjectsAsync(hubId);
    }
    catch (ApiRequestException)
    {
      throw new
        Revit.Exceptions.ApplicationException("Could not execute API request.");
    }
    catch (DeserializationException)
    {
      throw new
        Revit.Exceptions.ApplicationException("Could not read API response.");
    }
    catch (Exception)
    {
      throw new
        Revit.Exceptions.ApplicationException($"Failed API request: get Autodesk Docs account {hubId}.");
    }

    // A call that succeeds but returns null is treated as an error, unlike empty ids, which return
    // null.
    if (projects == null)
    {
      throw new
        Revit.Exceptions.ApplicationException($"Could not find Autodesk Docs projects for account {hubId}.");
    }

    return GetProjects(projects);
  }

  public static async Task<BIMProject> GetProject(string hubId, string projectId)
  {
    if (string.IsNullOrEmpty(hubId) || string.IsNullOrEmpty(projectId))
    {
      return null;
    }

    Project project = null;

    try
    {
      IDMApiProxy proxy = new DMApiProxy(ForgeAddresses.Environment, Authenticator.GetToken);
      project = await proxy.GetProjectAsync(hubId, projectId);
    }
    catch (ApiRequestException)
    {
      // RemoveAPIPrefix is applied only to the ids shown in the messages; the API receives them
      // unchanged.
      throw new
        Revit.Exceptions.ApplicationException(
          $"Failed to get project {Utils.RemoveAPIPrefix(projectId)} from account {Utils.RemoveAPIPrefix(hubId)}: Could not execute API request.");
    }
    catch (DeserializationException)
    {
      throw new
        Revit.Exceptions.ApplicationException(
          $"Failed to get project {Utils.RemoveAPIPrefix(projectId)} from account {Utils.RemoveAPIPrefix(hubId)}: Could not read API response.");
    }
    catch (Exception)
    {
      throw new
        Revit.Exceptions.ApplicationException(
          $"Failed to get project {Utils.RemoveAPIPrefix(projectId)} from account {Utils.RemoveAPIPrefix(hubId)}: Failed API request.");
    }

    if (project == null)
    {
      throw new
        Revit.Exceptions.ApplicationException(
          $"Could not find project {Utils.RemoveAPIPrefix(projectId)} in account {Utils.RemoveAPIPrefix(hubId)}.");
    }

    return GetProject(project);
  }

  /// <summary>
  /// Returns null when the project or its Data is null; missing attributes or extension leave Name
  /// or ProjectType null.
  /// </summary>
  private static BIMProject GetProject(Project project)
  {
    BIMProject GetBIMProject = null;

    ProjectData projectData = project?.Data;
    if (projectData is not null)
    {
      GetBIMProject = new BIMProject();
      GetBIMProject.Id = projectData?.Id;
      GetBIMProject.Name = projectData?.Attributes?.Name;
      GetBIMProject.ProjectType = projectData?.Attributes?.Extension?.Data?.projectType;
    }

    return GetBIMProject;
  }

  private static List<BIMProject> GetProjects(Projects projects)
  {
    List<BIMProject> bimHubs = new();
    List<ProjectData> projectDatas = projects?.Data;

    // Each entry yields one BIMProject, so a null entry produces an object whose fields are all
    // null.
    foreach (ProjectData projectData in projectDatas)
    {
      BIMProject bimProject = new();
      bimProject.Id = projectData?.Id;
      bimProject.Name = projectData?.Attributes?.Name;
      bimProject.ProjectType = projectData?.Attributes?.Extension?.Data?.projectType;

      bimHubs.Add(bimProject);
    }

    return bimHubs;
  }

  #endregion
}
