/*
 * Checks three assembly-resolve scopes, each expected to let Assembly.Load find a dependency in an
 * add-in folder only while the scope is open. Tests write a uniquely named assembly with one
 * Marker type into a temporary folder, which Dispose deletes with its contents. They then try to
 * load it by name with a scope open, disposed or absent.
 */
using System;
using System.IO;
using System.Reflection;
using System.Reflection.Emit;
using Xunit;

public class AssemblyResolveScopeTests : IDisposable
{
    private readonly string m_addinDir = Directory.CreateTempSubdirectory("addin").FullName;

    public void Dispose() => Directory.Delete(m_addinDir, true);

    /// <summary>Writes a one-type assembly named <paramref name="name"/> into the add-in folder.</summary>
    private void WriteAssembly(string name)
    {
        // Builds and saves a real assembly file, so a load from the folder can be checked through
        // its Location.
        var builder = new PersistedAssemblyBuilder(new AssemblyName(name), typeof(object).Assembly);
        builder.DefineDynamicModule(name).DefineType(name + ".Marker", TypeAttributes.Public).CreateType();
        builder.Save(Path.Combine(m_addinDir, name + ".dll"));
    }

    /// <summary>
    /// A fresh name each time, because an assembly once loaded stays in the process and would let
    /// later tests pass without the folder.
    /// </summary>
    private static string NewName() => "Probe" + Guid.NewGuid().ToString("N");

    public static TheoryData<Func<string, IDisposable>> Scopes => new()
    {
        dir => new f.AssemblyResolveScope(dir),
        dir => new c.AssemblyResolveScope(dir),
        dir => new d.AssemblyResolveScope(dir),
    };

    [Theory]
    [MemberData(nameof(Scopes))]
    public void WhileOpen_ADependencyIsLoadedFromTheAddInFolder(Func<string, IDisposable> open)
    {
        string name = NewName();
        WriteAssembly(name);
        Assert.Throws<FileNotFoundException>(() => Assembly.Load(name));

        using (open(m_addinDir))
        {
            Assembly loaded = Assembly.Load(new AssemblyName(name));
            Assert.Equal(Path.Combine(m_addinDir, name + ".dll"), loaded.Location);
            Assert.NotNull(loaded.GetType(name + ".Marker"));
        }
    }

    [Fact]
    public void AfterDispose_TheFolderIsNoLongerSearched()
    {
        string name = NewName();
        WriteAssembly(name);
        new f.AssemblyResolveScope(m_addinDir).Dispose();

        Assert.Throws<FileNotFoundException>(() => Assembly.Load(name));
    }

    [Fact]
    public void AnAssemblyTheFolderLacks_IsLeftToTheRuntime()
    {
        using (new f.AssemblyResolveScope(m_addinDir))
            Assert.Throws<FileNotFoundException>(() => Assembly.Load(NewName()));
    }
}
