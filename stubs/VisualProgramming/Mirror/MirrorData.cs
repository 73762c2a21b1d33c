// Stand-in for the visual-programming host's evaluation results: MirrorData.
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace ProtoCore.Mirror
{
    public class MirrorData
    {
        public MirrorData(object data)
        {
            Data = data;
        }

        public object Data { get; }

        public bool IsCollection => Data is IList;

        public IEnumerable<MirrorData> GetElements() => ((IList)Data).Cast<object>().Select(item => new MirrorData(item));
    }
}
