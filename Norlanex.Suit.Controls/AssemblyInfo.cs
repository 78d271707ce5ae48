using System.Runtime.CompilerServices;

// The controls tests reach the close-box rectangles the controls compute for themselves.
[assembly: InternalsVisibleTo("JiHuaClient.Tests")]
