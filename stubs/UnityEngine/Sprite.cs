// TEMPORARY (drop at merge): Unity's Sprite comes from the loader branch's Assets.cs; here only to build alone.
namespace UnityEngine
{
    public sealed class Sprite : Object { }
}
