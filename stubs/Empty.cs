// Stand-in for packages whose namespaces the game imports but takes nothing from
// (DOTween, Easy Mobile and the developer's own UI / ad / stage-id libraries).
namespace DG.Tweening { internal static class Placeholder { } }
namespace EasyMobile { internal static class Placeholder { } }
namespace MyUI { internal static class Placeholder { } }
namespace AdExtension { internal static class Placeholder { } }
namespace AdExtension.SmartPhone { internal static class Placeholder { } }
namespace StageIDExtension { internal static class Placeholder { } }
