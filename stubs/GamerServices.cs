// Stand-in: MonoGame ships no Microsoft.Xna.Framework.GamerServices. Game1 imports the namespace
// and uses nothing from it, so an empty declaration is all it needs.
namespace Microsoft.Xna.Framework.GamerServices
{
}
