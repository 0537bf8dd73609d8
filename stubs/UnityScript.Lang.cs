// Stand-in for the UnityScript runtime's namespace, which the scripts name and use nothing of. It
// is compiled into the src/ project, where an empty namespace is seen.
namespace UnityScript.Lang {
}
