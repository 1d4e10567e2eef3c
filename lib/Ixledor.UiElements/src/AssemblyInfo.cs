using System.Runtime.CompilerServices;

// 002's ClientRow overrides ClientRowBase.ReinitializeRow, which is internal. (The projects do not
// generate assembly attributes, so the attribute is written here.)
[assembly: InternalsVisibleTo("Ixledor")]
