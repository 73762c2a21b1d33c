// Stand-in for the solar analysis engine's native core: its exported functions as the wrapper calls them.
using System;
using System.Runtime.InteropServices;

namespace Autodesk.Ecotect.EcotectAPI
{
    /// <summary>
    /// Memory is real native memory and the native objects keep what their setters are given;
    /// every calculation of the engine (sky, radiation, shading, geometry) is absent and throws.
    /// </summary>
    internal static unsafe class Module1
    {
        private static Exception Absent() => new NotSupportedException("The solar analysis engine is not part of this build.");

        // memory and constructors
        internal static void* @new(ulong size) => NativeMemory.AllocZeroed((nuint)size);
        internal static void delete(void* p, ulong size) => NativeMemory.Free(p);
        internal static EModel* bjj(EModel* p) => p;
        internal static EPerezInput* bii(EPerezInput* p) => p;
        internal static EPerezResults* bij(EPerezResults* p) => p;
        internal static ESolarAnalysisController* blk(ESolarAnalysisController* p) => p;
        internal static RT.GetTransparencyValueOnRayImpl* bja(RT.GetTransparencyValueOnRayImpl* p, int threadIndex, int cpIndex)
        {
            p->Base.ThreadIndex = threadIndex;
            p->Base.CalculationPointIndex = cpIndex;
            return p;
        }

        // cumulative sky
        internal static void bhh(ECumulativeSky* p) => *p = default;
        internal static void bjv(ECumulativeSky* p, int startDate, int endDate) { p->StartDate = startDate; p->EndDate = endDate; }
        internal static void bjw(ECumulativeSky* p, float start, float end, float increment) { p->StartTime = start; p->EndTime = end; p->TimeIncrement = increment; }
        internal static float bhi(ECumulativeSky* p) => p->StartTime;
        internal static float bhj(ECumulativeSky* p) => p->EndTime;
        internal static float bhk(ECumulativeSky* p) => p->TimeIncrement;
        internal static int bhl(ECumulativeSky* p) => p->StartDate;
        internal static int bhm(ECumulativeSky* p) => p->EndDate;
        internal static float bhn(ECumulativeSky* p) => throw Absent();
        internal static int bho(ECumulativeSky* p) => throw Absent();
        internal static float bhp(ECumulativeSky* p) => p->Latitude;
        internal static float bhq(ECumulativeSky* p) => p->Longitude;
        internal static float bhr(ECumulativeSky* p) => p->ReferenceLongitude;
        internal static float bhs(ECumulativeSky* p) => p->NorthOffset;
        internal static bool bht(ECumulativeSky* p) => p->DaylightSavingTime;
        internal static bool bhu(ECumulativeSky* p) => p->AccumulationMultipleDistributions;
        internal static bool bhv(ECumulativeSky* p, int azi, int alt, float value) => throw Absent();
        internal static float bhw(ECumulativeSky* p, int azi, int alt) => throw Absent();
        internal static float bhx(ECumulativeSky* p, float azi, float alt) => throw Absent();
        internal static bool bhy(ECumulativeSky* p, int azi, int alt, float value) => throw Absent();
        internal static float bhz(ECumulativeSky* p, int azi, int alt) => throw Absent();
        internal static float bia(ECumulativeSky* p, float azi, float alt) => throw Absent();
        internal static bool bib(ECumulativeSky* p, int azi, int alt, float value) => throw Absent();
        internal static float bic(ECumulativeSky* p, int azi, int alt) => throw Absent();
        internal static float bid(ECumulativeSky* p, float azi, float alt) => throw Absent();
        internal static bool bjx(ECumulativeSky* p, EWeatherData* weather) => throw Absent();
        internal static bool bjy(ECumulativeSky* p, EWeatherData* weather) => throw Absent();
        internal static void bie(ECumulativeSky* p, float latitude, float longitude, float reference) { p->Latitude = latitude; p->Longitude = longitude; p->ReferenceLongitude = reference; }
        internal static void bif(ECumulativeSky* p, float trueNorth) => p->NorthOffset = trueNorth;
        internal static void big(ECumulativeSky* p, bool value) => p->DaylightSavingTime = value;
        internal static void bih(ECumulativeSky* p, bool value) => p->AccumulationMultipleDistributions = value;

        // geometry and the global input package
        internal static void bkq(int seed) => throw Absent();
        internal static float bkr() => throw Absent();
        internal static bool bcs(float v1, float v2) => throw Absent();
        internal static bool bcs(float v1, float v2, float tol) => throw Absent();
        internal static float bks(float value, float snap) => throw Absent();
        internal static float bkt(float fraction, float v1, float v2) => throw Absent();
        internal static float bku(float x, float x1, float x2, float y1, float y2) => throw Absent();
        internal static float bkv(float value, float by) => throw Absent();
        internal static void bkb(double p0X, double p0Y, double p0Z, double p1X, double p1Y, double p1Z, double p2X, double p2Y, double p2Z) => throw Absent();
        internal static void bkd() => throw Absent();
        internal static void bke() => throw Absent();
        internal static void bkf() => throw Absent();

        // model
        internal static void biy(EModel* p, float offset) => p->CalculationMinimumOffset = offset;
        internal static float biz(EModel* p) => p->CalculationMinimumOffset;
        internal static ECalculationPoint* bjm(EModel* p, int key) => throw Absent();
        internal static bool bjn(EModel* p, int key) => throw Absent();
        internal static int bjo(EModel* p) => throw Absent();
        internal static void bjp(EModel* p) => *p = default;
        internal static float bjq(EModel* p) => p->NorthOffset;
        internal static ESolarAnalysisController* bjr(EModel* p) => &p->Controller;
        internal static void bjs(EModel* p) => throw Absent();
        internal static float bjt(EModel* p, float latitude, float longitude) => throw Absent();

        // solar analysis controller
        internal static int bll(ESolarAnalysisController* p) => throw Absent();
        internal static void bln(ESolarAnalysisController* p, float start, float end, float increment, int startDate, int endDate)
        {
            p->StartTime = start; p->EndTime = end; p->TimeIncrement = increment; p->StartDate = startDate; p->EndDate = endDate;
        }
        internal static float bip(ESolarAnalysisController* p) => p->StartTime;
        internal static float biq(ESolarAnalysisController* p) => p->EndTime;
        internal static float bir(ESolarAnalysisController* p) => p->TimeIncrement;
        internal static int bis(ESolarAnalysisController* p) => p->StartDate;
        internal static int bit(ESolarAnalysisController* p) => p->EndDate;
        internal static bool biu(ESolarAnalysisController* p) => throw Absent();
        internal static CalculationMethod biv(ESolarAnalysisController* p) => (CalculationMethod)p->CalculationMethod;
        internal static CalculationMethod biw(ESolarAnalysisController* p, CalculationMethod method) => (CalculationMethod)(p->CalculationMethod = (int)method);
        internal static ESolarRadiation* blo(ESolarAnalysisController* p) => &p->SolarRadiation;
        internal static ECumulativeSky* blp(ESolarAnalysisController* p) => &p->CumulativeSky;
        internal static EWeatherData* blq(ESolarAnalysisController* p) => &p->WeatherData;

        // radiation and calculation points
        internal static double blu(ESolarRadiation* p, EPerezInput* input, EPerezResults* results) => throw Absent();
        internal static double blv(ESolarRadiation* p, EPerezInput* input, EPerezResults* results) => throw Absent();
        internal static int bkh(ECalculationPoint* p) => throw Absent();
        internal static int bki(ECalculationPoint* p) => throw Absent();
        internal static EShadingMask* bkj(ECalculationPoint* p) => throw Absent();
        internal static float bkk(ECalculationPoint* p, ResultAccumulator accumulator) => throw Absent();
        internal static void bil(ECalculationPoint* p) => throw Absent();
        internal static bool bkl(ECalculationPoint* p, GetTransparencyValueOnRay* callback) => throw Absent();
        internal static bool bkm(ECalculationPoint* p, ESolarAnalysisController* controller) => throw Absent();
        internal static bool bim(ECalculationPoint* p) => throw Absent();
        internal static bool bin(ECalculationPoint* p) => throw Absent();
        internal static bool bio(ECalculationPoint* p) => throw Absent();
    }
}
