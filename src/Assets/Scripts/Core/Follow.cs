/*
 * Declares an empty internal class in the core scripts namespace.
 */
namespace Assets.Scripts.Core
{
    internal class Follow
    {
    }
}
