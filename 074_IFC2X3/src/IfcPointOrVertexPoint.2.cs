using EbInstanceModel;

namespace IFC2X3 {
}
