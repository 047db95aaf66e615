/*
 * Empty class: only a parameterless constructor, with no fields or behaviour.
 */
using System.Runtime.CompilerServices; 


namespace Selriro.Common.ClassesDefinition
{
    public class LogPrint
    {
        public LogPrint()
        {
 
        }

    }
}
