using System.Runtime.CompilerServices;

// The tests drive GeometrySet.FindNearest, which takes the internal GeometryFlag.
[assembly: InternalsVisibleTo("PlusDraw.Tests")]
