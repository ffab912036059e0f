/*
 * Holds only a parameterless constructor and no other members.
 */
using System.Security.Principal;

namespace ComLibraries
{
    public class NetTime
    {
        public NetTime() { }
    }
}
