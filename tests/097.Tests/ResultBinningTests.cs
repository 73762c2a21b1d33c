using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Threading.Tasks;
using Autodesk.Revit.Addin.FormaAnalysisUI.Hosts;
using Autodesk.Revit.DB;
using Xunit;

namespace FormaAnalysisUI.Tests
{
    public class ResultBinningTests
    {
        // Analysis points as the page sends them: x, y, z, value as 32-bit floats, one row per y.
        private static byte[] Rows(params int[] rowSizes)
        {
            var floats = new List<float>();
            for (int row = 0; row < rowSizes.Length; row++)
                for (int x = 0; x < rowSizes[row]; x++)
                    floats.AddRange(new[] { x, (float)row, 0f, 1f });
            return floats.SelectMany(BitConverter.GetBytes).ToArray();
        }

        // A later row that alone reaches the bin limit (4 points here, 8000 in the panels).
        [Theory]
        [InlineData(typeof(MLFormaWindAnalysisPanelHost))]
        [InlineData(typeof(MicroclimatePanelHost))]
        public void ALaterRowAsLargeAsABinStillEndsTheSplit(Type host)
        {
            MethodInfo convert = host.GetMethod("Convert", BindingFlags.NonPublic | BindingFlags.Static);
            var run = Task.Run(() => convert.Invoke(null, new object[] { Rows(2, 5, 2), Transform.Identity, 1, 4 }));

            Assert.True(run.Wait(TimeSpan.FromSeconds(2)), "the split does not end");
            var bins = (IList)run.Result.GetType().GetField("bins").GetValue(run.Result);
            var lastBin = (List<XYZ>)bins[bins.Count - 1].GetType().GetField("points").GetValue(bins[bins.Count - 1]);
            Assert.Equal(2, lastBin.Last().Y);
        }
    }
}
