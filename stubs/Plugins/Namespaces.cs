// Stand-in for the namespaces the game only names in `using` lines. A namespace exists in an assembly only
// through a type, so each holds an empty internal one.
namespace Cysharp.Threading.Tasks { class UsingOnly { } }
namespace Sirenix.OdinInspector { class UsingOnly { } }
namespace TakoBoyStudios.Effects { class UsingOnly { } }
namespace AB { class UsingOnly { } }
namespace TableEntityCfg { class UsingOnly { } }
