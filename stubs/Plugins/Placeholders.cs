// Stand-ins for the DG.Tweening (DOTween) and MobileInput namespaces: src/ imports them and uses nothing,
// so each holds one internal placeholder type only so that `using` compiles. Not the makers' code.
namespace DG.Tweening { internal static class Placeholder { } }
namespace MobileInput { internal static class Placeholder { } }
