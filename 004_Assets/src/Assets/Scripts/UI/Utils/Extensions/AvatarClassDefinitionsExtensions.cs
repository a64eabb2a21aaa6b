/*
 * Finds the class definition whose classTypeId matches the given type, giving default when no
 * class matches.
 */
using AcierProtocol;
using static AcierProtocol.Assassin;
using static AcierProtocol.AvatarClassDefinitions;
using System.Linq;

namespace Assets.Scripts.UI.Utils.Extensions
{
    public static class AvatarClassDefinitionsExtensions
    {

        public static AvatarClass GetDefinitionByType(this AvatarClassDefinitions _def, EClassTypeId _type)
        {
            return _def.classes.FirstOrDefault(x => x.classTypeId == _type);
        }
    }
}
