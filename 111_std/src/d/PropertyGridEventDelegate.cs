/*
 * Stores a raw pointer given at construction, without reading, copying or freeing what it points
 * to.
 */
namespace d
{
    using std;

    internal class PropertyGridEventDelegate
    {
        private unsafe jf* m_wpGridPresenter;

        public unsafe PropertyGridEventDelegate(jf* wpGridPresenter)
        {
            this.m_wpGridPresenter = wpGridPresenter;
        }
    }
}
