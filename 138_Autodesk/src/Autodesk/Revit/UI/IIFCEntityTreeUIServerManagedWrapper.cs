/*
 * Adapts a managed IIFCEntityTreeUIServer to IIFCEntityTreeUIServerBase by converting the
 * proxy-side UI data into a public IFCExternalServiceUIData before calling ShowDialog.
 */
using System;
using Autodesk.Revit.DB.ExternalService;
using Autodesk.Revit.Proxy.UI;

namespace Autodesk.Revit.UI;

internal class IIFCEntityTreeUIServerManagedWrapper : IExternalServerManagedWrapper, IIFCEntityTreeUIServerBase
{
	public virtual bool ShowDialog(IFCExternalServiceUIDataProxy data)
	{
		IFCExternalServiceUIData data2 = null;
		PInvokeConverter.ConvertToPublicIFCExternalServiceUIData(data, ref data2);
		bool result = getManagedIIFCEntityTreeUIServer().ShowDialog(data2);
		// Keeps the wrapper alive until the dialog call has returned its bool.
		GC.KeepAlive(this);
		return result;
	}

	internal IIFCEntityTreeUIServer getManagedIIFCEntityTreeUIServer()
	{
		return m_managedInstance as IIFCEntityTreeUIServer;
	}

	internal IIFCEntityTreeUIServerManagedWrapper(IIFCEntityTreeUIServer managedInstance)
		: base(managedInstance)
	{
	}
}
