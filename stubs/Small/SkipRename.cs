// Stand-in for the obfuscator's marker attribute (Beebyte.Obfuscator): keeps a member's name; nothing to do here.
using System;

namespace Beebyte.Obfuscator
{
    [AttributeUsage(AttributeTargets.All, AllowMultiple = false, Inherited = false)]
    public class SkipRenameAttribute : Attribute
    {
    }
}
