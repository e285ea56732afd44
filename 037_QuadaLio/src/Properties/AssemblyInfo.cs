using System.Runtime.CompilerServices;

// The tests reach the board access key generator, which is internal.
[assembly: InternalsVisibleTo("QuadaLio.Tests")]
