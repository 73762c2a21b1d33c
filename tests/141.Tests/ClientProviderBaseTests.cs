/*
 * Checks that CloudWorksharingClientProviderBase hands out one client per region and keeps
 * returning the same client for a known region while other threads keep adding regions. The test
 * subclass builds each region's host from the region name and registers a client that records that
 * host. Two writer threads each request 100,000 new regions. Four reader threads keep asking for
 * "US" and compare the result with the instance made before any thread started. Any exception, or
 * a second US client, is queued, and the test fails if the queue is not empty.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Autodesk.Http;
using Autodesk.Revit.CloudWorksharing.Clients.Shared;
using Microsoft.Extensions.DependencyInjection;
using Xunit;

namespace CloudWorksharing.Clients.Tests
{
    public class ClientProviderBaseTests
    {
        /// <summary>Gives each region a client that remembers the region it was made for.</summary>
        class RegionClientProvider : CloudWorksharingClientProviderBase<RegionClient>
        {
            /// <summary>
            /// The region is lowercased and ".example" is appended, so "R1-99999" gives the host
            /// "r1-99999.example".
            /// </summary>
            protected override UriFragment GetHostUri(string region) => new UriFragment { Host = region.ToLowerInvariant() + ".example" };

            /// <summary>
            /// The client records the host from the options the base class passes in, so the final
            /// assertion shows which region it was built for.
            /// </summary>
            protected override void AddClient(ServiceCollection sc, RestClientOptions options) => sc.AddSingleton(new RegionClient(options.Host.Host));
        }

        class RegionClient
        {
            public RegionClient(string host) { Host = host; }

            public string Host { get; }
        }

        [Fact]
        public void ClientsOfKnownRegionsAreFoundWhileOtherThreadsAddRegions()
        {
            var provider = new RegionClientProvider();
            // Created before the threads start, so every reader compares against this one
            // instance.
            RegionClient us = provider.GetClient("US");
            var errors = new ConcurrentQueue<Exception>();
            // Each writer decrements this count when it finishes, even after an exception. Readers
            // stop once it reaches zero.
            int writersLeft = 2;

            // Two threads add regions one after another while four others keep asking for "US".
            var writers = Enumerable.Range(0, 2).Select(w => Task.Run(() =>
            {
                try
                {
                    for (int i = 0; i < 100000; i++)
                        provider.GetClient("R" + w + "-" + i);
                }
                catch (Exception e) { errors.Enqueue(e); }
                finally { Interlocked.Decrement(ref writersLeft); }
            }));
            var readers = Enumerable.Range(0, 4).Select(r => Task.Run(() =>
            {
                // Volatile.Read makes each pass see the writers' latest decrement. Readers also
                // stop early once any error has been queued.
                while (Volatile.Read(ref writersLeft) > 0 && errors.IsEmpty)
                {
                    try
                    {
                        // Equality of references is required: an equal but new client would still
                        // count as a failure.
                        if (!ReferenceEquals(us, provider.GetClient("US")))
                            throw new InvalidOperationException("another client for US");
                    }
                    catch (Exception e) { errors.Enqueue(e); }
                }
            }));
            Task.WaitAll(writers.Concat(readers).ToArray());

            Assert.Empty(errors);
            // A region added late by the second writer can still be looked up and has the expected
            // host.
            Assert.Equal("r1-99999.example", provider.GetClient("R1-99999").Host);
        }
    }
}
