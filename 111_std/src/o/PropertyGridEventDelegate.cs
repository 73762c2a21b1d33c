/*
 * Stores the raw ja pointer passed to its constructor; the class keeps no other state.
 */
using std;

namespace o
{
    class PropertyGridEventDelegate
    {
        private unsafe ja* m_wpGridPresenter;

        public unsafe PropertyGridEventDelegate(ja* wpGridPresenter)
        {
            m_wpGridPresenter = wpGridPresenter;
        }
    }
}
