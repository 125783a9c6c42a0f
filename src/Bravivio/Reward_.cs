/*
 * Declares an empty class, Reward_, in the Bravivio namespace.
 */
namespace Bravivio
{
    public class Reward_
    {
    }
}
