// Stand-in for the LZMA decoder namespace of 7-Zip's LZMA SDK (its C# part, SevenZip.Compression.LZMA),
// a third-party library that no NuGet package serves under that namespace. The project imports the
// namespace (003_EyeYogaV2 Loading.cs) but calls nothing from it, so this file only makes the namespace
// exist.
namespace SevenZip.Compression.LZMA
{
    internal static class Placeholder
    {
    }
}
