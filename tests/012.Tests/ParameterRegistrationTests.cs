using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Autodesk.AECDM.ParameterServiceClient;
using Autodesk.AECDM.ParameterServiceClient.Abstractions;
using Autodesk.AECDM.Revit.RevitAPIProxy;
using Autodesk.AECDM.Revit.Utils;
using Autodesk.AECDM.Schema.SchemaRepository;
using Autodesk.Extensions.Http.ForgeOAuth;
using Autodesk.Extensions.Http.ForgeTwoLegged;
using Autodesk.Revit.DB;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Logging;
using Xunit;

namespace ForgeClients.Tests
{
    public class ParameterRegistrationTests
    {
        const string Account = "11111111-2222-3333-4444-555555555555";

        /// <summary>
        /// The parameter client's base address ends in "parameters/", so its requests arrive under
        /// the "/parameters/" path that the server lambdas match on.
        /// </summary>
        static (RevitCustomParameterSchemaHelper, IParameterServiceClient) Setup(LoopbackServer server)
        {
            var services = new ServiceCollection().AddLogging()
                .AddForgeTwoLeggedHandlerServices(new ForgeTwoLeggedConfig { AccessKey = "app", Secret = "s", Scope = "data:write" });
            services.AddHttpClient<IForgeOAuthClient, ForgeOAuthClient>(c => c.BaseAddress = new Uri(server.Url));
            services.AddParameterServiceClientTwoLeggedWithUserId(c => c.BaseAddress = new Uri(server.Url + "parameters/"), "U1", "US");
            services.AddSingleton<RevitCustomParameterSchemaHelper>();
            var provider = services.BuildServiceProvider();
            return (provider.GetRequiredService<RevitCustomParameterSchemaHelper>(), provider.GetRequiredService<IParameterServiceClient>());
        }

        /// <summary>
        /// A new dictionary is built on each call because the first test inspects the dictionary
        /// after registration. The key, the LocalParameterDef id and the error id returned by the
        /// server are all the same "a1b2c3".
        /// </summary>
        static Dictionary<string, ParameterRegistrationInfo> FireRating() => new Dictionary<string, ParameterRegistrationInfo>
        {
            ["a1b2c3"] = new ParameterRegistrationInfo("{\"typeid\":\"revit.local.Fire_Rating-1.0.0\"}", "revit.local.Fire_Rating-1.0.0",
                new LocalParameterDef("a1b2c3", "Fire Rating", "autodesk.spec:spec.string-2.0.0", false))
        };

        [Fact]
        public async Task RejectedDefinitionIsRecordedAsTheFailureTheServiceReported()
        {
            // Only POSTs under /parameters/ get the 207 multi-status answer. The lambda returns
            // null for every other request.
            using var server = new LoopbackServer(r => r.Method == "POST" && r.Path.StartsWith("/parameters/")
                ? new Answer { Status = 207, Body = "{\"results\":[],\"errors\":[{\"id\":\"a1b2c3\",\"title\":\"Invalid name\",\"detail\":\"The name is taken by a built-in parameter.\",\"code\":\"PARAMETER-INVALID-NAME\"}]}" }
                : null);
            var (helper, client) = Setup(server);
            var failures = new HashSet<APSParameterDefFailure>();
            var toRegister = FireRating();

            // The proxy gets a new Document and an empty schema set, so no custom parameter
            // schemas exist before the call.
            bool registered = await helper.RegisterParameters(new ParameterUtilProxy(new Document(), new HashSet<RevitCustomParameterSchema>()),
                new RevitSchemaRepo(), failures, toRegister, client, Account);

            // A 207 whose body lists an error counts as a failed registration even though the
            // status is not an error code.
            Assert.False(registered);
            var failure = Assert.Single(failures);
            Assert.Equal("a1b2c3", failure.Id);
            Assert.Equal("PARAMETER-INVALID-NAME", failure.Code);
            // The failure's Details comes from the error's "detail" field, and Code comes from
            // "code".
            Assert.Equal("The name is taken by a built-in parameter.", failure.Details);
            // The request body must carry the definition's display name, "Fire Rating", from the
            // LocalParameterDef.
            Assert.Contains("Fire Rating", server.Seen.Single(s => s.Path.StartsWith("/parameters/")).Body);
            // A rejected definition is left in the caller's dictionary rather than removed.
            Assert.True(toRegister.ContainsKey("a1b2c3"));
        }

        [Fact]
        public async Task FailureRecordedByAnEarlierRunIsNotReportedAgain()
        {
            using var server = new LoopbackServer(r => r.Method == "POST" && r.Path.StartsWith("/parameters/")
                ? new Answer { Status = 207, Body = "{\"errors\":[{\"id\":\"a1b2c3\",\"title\":\"Invalid name\",\"detail\":\"again\",\"code\":\"PARAMETER-INVALID-NAME\"}]}" }
                : null);
            var (helper, client) = Setup(server);
            var earlier = new APSParameterDefFailure("a1b2c3", "Invalid name", "first", "PARAMETER-INVALID-NAME");
            var failures = new HashSet<APSParameterDefFailure> { earlier };

            bool registered = await helper.RegisterParameters(new ParameterUtilProxy(new Document(), new HashSet<RevitCustomParameterSchema>()),
                new RevitSchemaRepo(), failures, FireRating(), client, Account);

            Assert.False(registered);
            // Assert.Same proves the set still holds exactly the earlier instance, with detail
            // "first". The rerun's failure with detail "again" neither replaced it nor was added
            // beside it.
            Assert.Same(earlier, Assert.Single(failures));
        }
    }
}
