using Autodesk.FCC.Abstractions;
using System;
using System.Collections.Generic;

namespace Autodesk.FCC.RevitAdapter
{
	/// <summary>
	/// Adapter class for ADPDataCollector. It uses the facade pattern to translate
	/// the underlying ADPDataCollector class's method into the abstraction layer.
	/// </summary>
	public class ADPDataCollectorAdapter : IADPDataCollector
	{
		private global::Autodesk.ADPSharedComponents.ADPDataCollector m_ADPDataCollector;

		public ADPDataCollectorAdapter(global::Autodesk.ADPSharedComponents.ADPDataCollector collector)
		{
			// A null collector is rejected here, so later calls never dereference null.
			m_ADPDataCollector = collector ?? throw new ArgumentNullException(nameof(collector));
		}

		public void SetApplication(global::Autodesk.Revit.UI.UIControlledApplication application)
		{
			m_ADPDataCollector.SetApplication(application);
		}

		/// <summary>
		/// The waypoint and attributes are forwarded unchanged to the shared collector.
		/// </summary>
		public void CollectADPData(string waypoint, Dictionary<string, string> attributes)
		{
			m_ADPDataCollector.CollectADPData(waypoint, attributes);
		}
	}
}
