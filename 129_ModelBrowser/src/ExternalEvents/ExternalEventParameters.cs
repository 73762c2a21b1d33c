/*
 * Holds one parameter array for an external event task; SetParameters stores the caller's array by
 * reference and GetParameters returns it, or null until it has been set.
 */
namespace ModelBrowser.ExternalEvents
{
    public class ExternalEventParameters
    {
        /// <summary>
        /// Parameters for external event tasks.
        /// </summary>
        protected object[] m_params;

        public ExternalEventParameters()
        {
            m_params = null;
        }

        public void SetParameters(object[] parameters)
        {
            m_params = parameters;
        }

        public object[] GetParameters()
        {
            return m_params;
        }
    }
}
