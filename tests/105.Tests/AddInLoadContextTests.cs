using System;
using System.IO;
using System.Reflection;
using System.Reflection.Emit;
using System.Runtime.Loader;
using AddInLoader;
using Xunit;

/// <summary>
/// An add-in's load context: the host's assemblies are shared, the add-in's own dependencies come
/// from its folder, and the host's core assemblies are known by file name in its root folder.
/// </summary>
public class AddInLoadContextTests
{
    private static readonly string s_root = Path.Combine(Path.GetTempPath(), $"105-tests-{Guid.NewGuid():N}");

    static AddInLoadContextTests()
    {
        // The core assembly map is built once, from the root folder as it is then.
        Directory.CreateDirectory(s_root);
        File.WriteAllText(Path.Combine(s_root, "UIFramework.dll"), "");
        AddInLoadContext.RootDirectory = s_root;
    }

    /// <summary>Writes an assembly with one public type into the folder.</summary>
    private static string WriteAssembly(string folder, string name)
    {
        var builder = new PersistedAssemblyBuilder(new AssemblyName(name), typeof(object).Assembly);
        builder.DefineDynamicModule(name).DefineType(name + ".Marker", TypeAttributes.Public).CreateType();
        string path = Path.Combine(folder, name + ".dll");
        builder.Save(path);
        return path;
    }

    [Fact]
    public void AnAddInsDependenciesLoadFromItsFolderIntoItsContextAndTheHostsAreShared()
    {
        string folder = Directory.CreateDirectory(Path.Combine(s_root, "AddIn")).FullName;
        string addIn = WriteAssembly(folder, "DemoAddIn");
        WriteAssembly(folder, "DemoDependency");
        var context = new AddInLoadContext(addIn);

        Assembly loaded = context.LoadFromAssemblyPath(addIn);
        Assembly dependency = context.LoadFromAssemblyName(new AssemblyName("DemoDependency"));
        Assembly hostApi = context.LoadFromAssemblyName(typeof(Autodesk.Revit.DB.Element).Assembly.GetName());

        Assert.Same(context, AssemblyLoadContext.GetLoadContext(loaded));
        Assert.Same(context, AssemblyLoadContext.GetLoadContext(dependency));
        Assert.Same(typeof(Autodesk.Revit.DB.Element).Assembly, hostApi);
    }

    [Fact]
    public void AnAssemblyRegisteredLaterResolvesFromItsOwnFolder()
    {
        string first = Directory.CreateDirectory(Path.Combine(s_root, "Loader")).FullName;
        string second = Directory.CreateDirectory(Path.Combine(s_root, "Assistant")).FullName;
        var context = new AddInLoadContext(WriteAssembly(first, "DemoLoader"));
        WriteAssembly(second, "DemoAssistantPart");

        Assert.Throws<FileNotFoundException>(() => context.LoadFromAssemblyName(new AssemblyName("DemoAssistantPart")));
        context.ContextSettings.RegisterAddInAssemblyForResolution(WriteAssembly(second, "DemoAssistant"));
        Assert.Same(context, AssemblyLoadContext.GetLoadContext(context.LoadFromAssemblyName(new AssemblyName("DemoAssistantPart"))));
    }

    [Fact]
    public void CoreAssembliesAreKnownByTheirFileNameWhenTheyExistUnderTheRoot()
    {
        Assert.True(CoreAssemblyUtils.IsCoreAssembly(" UIFramework.DLL "));
        Assert.Equal(Path.Combine(s_root, "UIFramework.dll"), CoreAssemblyUtils.GetCoreAssemblyPath(Path.Combine("elsewhere", "UIFramework.dll")));
        // A name with a folder is not looked up by IsCoreAssembly, and a listed file missing from the root is not core.
        Assert.False(CoreAssemblyUtils.IsCoreAssembly(Path.Combine("elsewhere", "UIFramework.dll")));
        Assert.False(CoreAssemblyUtils.IsCoreAssembly("TextEngineAPI.dll"));
    }
}
