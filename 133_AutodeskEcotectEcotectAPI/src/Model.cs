/*
 * Model methods each pass the EModel pointer held by ModelHandle to a Module1 routine.
 * getCalculationPoint and getSolarAnalysisController wrap returned pointers using internal
 * constructors that leave their ownership flags false, so disposing those wrappers never deletes
 * the model's data.
 */
using System.Runtime.InteropServices;
using Autodesk.Ecotect.EcotectAPI;

namespace Autodesk.Ecotect.EcotectAPI
{
	public sealed class Model : ModelHandle
	{
		public unsafe void setCalculationMinimumOffset(float nMinOffset)
		{
            Module1.biy(m_pImpl, nMinOffset);
		}

		public unsafe float getCalculationMinimumOffset()
		{
            return Module1.biz(m_pImpl);
		}

		/// <summary>
		/// Each call makes a new CalculationPoint around a pointer it does not own, so it should
		/// not be used once this Model has released its native object.
		/// </summary>
		public unsafe CalculationPoint getCalculationPoint(int nCalculationPointKey)
		{
			ECalculationPoint* calculationPoint = Module1.bjm(m_pImpl, nCalculationPointKey);
			return new CalculationPoint(calculationPoint);
		}

		[return: MarshalAs(UnmanagedType.U1)] 
		public unsafe bool updateCalculationPointShadingMask(int nCalculationPointKey)
		{
            return Module1.bjn(m_pImpl, nCalculationPointKey);
		}

		public unsafe int getJobSize()
		{
            return Module1.bjo(m_pImpl);
		}

		public unsafe void reset()
		{
            Module1.bjp(m_pImpl);
		}

		public unsafe float getNorthOffset()
		{
            return Module1.bjq(m_pImpl);
		}

		/// <summary>
		/// Like getCalculationPoint, builds a fresh non-owning wrapper on every call.
		/// </summary>
		public unsafe SolarAnalysisController getSolarAnalysisController()
		{
			ESolarAnalysisController* controller = Module1.bjr(m_pImpl);
			return new SolarAnalysisController(controller);
		}

		public unsafe void restartShadingMaskCalculations()
		{
            Module1.bjs(m_pImpl);
		}

		public unsafe float getDistanceFrom(float latitudeInRadians, float longitudeInRadians)
		{
            return Module1.bjt(m_pImpl, latitudeInRadians, longitudeInRadians);
		}
	}
}
