/*
 * Boots a localhost ASP.NET Core server. It sets up NLog, adds an optional user settings file to
 * configuration, registers options, controllers, a SQLite DbContext and background services, then
 * limits CORS and writes a lockfile holding the port before running. Configuration must be
 * complete before ConfigureServices reads GD:AppDataPath. Any startup exception is logged as
 * fatal, except the abort raised by the EF design-time tooling, and NLog is shut down on exit.
 */
using System.IO;
using System.Reflection;
using System.Text;
using GenerativeDesignServer;
using GenerativeDesignServer.Configuration;
using GenerativeDesignServer.Dynamo;
using GenerativeDesignServer.Storage;
using Microsoft.EntityFrameworkCore;
using Microsoft.Extensions.Options;
using NLog;
using NLog.Extensions.Logging;
using NLog.Web;
using ILogger = NLog.ILogger;

// Bootstrap logger from appsettings, so failures before the host is built are still logged.
var logger = LogManager.Setup().LoadConfigurationFromAppSettings().GetCurrentClassLogger();
logger.Info("Generative Design Next server starting");

try
{
    var builder = WebApplication.CreateBuilder(
        new WebApplicationOptions()
        {
            Args = args,
            ContentRootPath = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location),
        }
    );

    AddUserSettingsFromFileIfExists(builder, logger);

    builder.UseNLog();
    builder.WebHost.UseKestrel();
    ConfigureServices(builder);

    var app = builder.Build();
    // Reloads NLog from the host's merged configuration, which now includes UserSettings.jsonc,
    // then refreshes the logger so it uses the new targets.
    LogManager.Configuration = new NLogLoggingConfiguration(
        builder.Configuration.GetSection("NLog")
    );
    logger = LogManager.GetCurrentClassLogger();

    // Reading Value runs the data-annotation validation, so an invalid GD section throws here and
    // reaches the catch block.
    var settings = app.Services.GetRequiredService<IOptions<GDSettings>>().Value;

    var hostUrl = ConfigureApp(app, settings);

    logger.Info("Listening on {url}", hostUrl);
    // Written before app.Run, so the port is on disk once the server starts; a write failure
    // rethrows and ends startup.
    CreateLockfile(settings, logger);

    app.Run();
}
catch (Exception ex)
{
    // NOTE: This catches dotnet ef migration tool execution as well, which
    // interrupts host and triggers an abort - harmless.
    if (!(ex is HostAbortedException && ex.Source == "Microsoft.EntityFrameworkCore.Design"))
    {
        logger.Fatal("Unhandled failure:\n{exception}", ex);
    }
}
finally
{
    LogManager.Shutdown();
}

static void AddUserSettingsFromFileIfExists(WebApplicationBuilder builder, ILogger logger)
{
    try
    {
        // The relative name resolves against the process's current directory, not the
        // ContentRootPath set above.
        var userSettingsFile = Path.GetFullPath("UserSettings.jsonc");
        if (File.Exists(userSettingsFile))
        {
            // Added after the default sources, so its keys override matching appsettings values.
            builder.Configuration.AddJsonFile(userSettingsFile);
            logger.Info("Loaded user settings from {file}", userSettingsFile);
        }
        else
        {
            logger.Info("Could not find user settings file at {file}", userSettingsFile);
        }
    }
    catch (Exception ex)
    {
        logger.Warn(ex, "Unable to load UserSettings.jsonc file");
    }
}

static void CreateLockfile(GDSettings settings, ILogger logger)
{
    var lockfileFile = Path.Combine(settings.AppDataPath, "refinery.lck");
    try
    {
        // FileMode.Create truncates an existing file, so it holds only the current port, e.g.
        // "5000".
        using var f = File.Open(lockfileFile, FileMode.Create);
        f.Write(Encoding.ASCII.GetBytes(settings.Port.ToString()));
        f.Flush();
        logger.Info("Wrote lockfile: " + lockfileFile);
    }
    catch
    {
        logger.Error("Unable to write lockfile (" + lockfileFile + "), aborting.");
        throw;
    }
}

static string ConfigureApp(WebApplication app, GDSettings settings)
{
    app.MapControllers().WithOpenApi();

    var hostUrl = new Uri($"http://localhost:{settings.Port}").ToString();
    app.Urls.Add(hostUrl);
    app.UseCors(policy =>
    {
        policy.SetIsOriginAllowed(origin =>
        {
            // allow access from the server's own origin
            if (string.Equals(origin, hostUrl, StringComparison.OrdinalIgnoreCase))
                return true;

            // Dynamo embedded browser
            if (
                Uri.TryCreate(origin, UriKind.RelativeOrAbsolute, out var originUri)
                && originUri.IsLoopback
                && originUri.Port >= 56000
                && originUri.Port < 57000
            )
                return true;

            return false;
        });
        policy.AllowAnyMethod().AllowAnyHeader();
    });

    return hostUrl;
}

static void ConfigureServices(WebApplicationBuilder builder)
{
    builder.Services.AddEndpointsApiExplorer();
    builder
        .Services.AddOptions<GDSettings>()
        .Bind(builder.Configuration.GetSection("GD"))
        .ValidateDataAnnotations()
        .ValidateOnStart();

    builder.Services.AddControllers().AddNewtonsoftJson();

    builder.Services.AddScoped<ControllerImpl>();

    // Read straight from configuration because options are not built yet; with no value the
    // database is ./data.db.
    var appDataPath = builder.Configuration.GetValue<string>("GD:AppDataPath") ?? ".";
    var databasePath = Path.Combine(appDataPath, "data.db");
    builder.Services.AddDbContext<RefineryDbContext>(
        cfg =>
        {
            cfg.UseSqlite("Data Source=" + databasePath);
        },
        contextLifetime: ServiceLifetime.Scoped,
        optionsLifetime: ServiceLifetime.Scoped
    );

    // Each service is registered once as a singleton and re-exposed through factories, so the
    // interface, the hosted service and direct injection share one instance.
    builder
        .Services.AddSingleton<DynamoRestService>()
        .AddSingleton<IDynamoRestService>(provider =>
            provider.GetRequiredService<DynamoRestService>()
        )
        .AddHostedService(provider => provider.GetRequiredService<DynamoRestService>())
        .AddSingleton<SolutionRunner>()
        .AddSingleton<RefineryState>()
        .AddHostedService(provider => provider.GetRequiredService<RefineryState>());

    // Named client whose requests all carry this fixed Origin header.
    builder.Services.AddHttpClient(
        "DynamoClient",
        httpClient => httpClient.DefaultRequestHeaders.Add("Origin", "http://localhost:")
    );
}
