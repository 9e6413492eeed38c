// Stand-in for plug-in namespaces that the project imports without using any of their types.
namespace Ookii.Dialogs { internal class Placeholder { } }

namespace Methanopteron.ImageSaver { internal class Placeholder { } }

namespace CALNENIAResource { internal class Placeholder { } }

namespace InteractionEngine { internal class Placeholder { } }

namespace Leap.Unity.InteractionEngine { internal class Placeholder { } }

namespace Leap.Unity.Interaction.Examples { internal class Placeholder { } }
