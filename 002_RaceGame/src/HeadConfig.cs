// TinyClass Code Generator
// file: HeadConfig.cs
// GENERATED AUTOMATICALLY, DO NOT MODIFY.
namespace RaceGame
{
    public class HeadConfig
    {
        public int id;
        public string icon_01;
    }
}
