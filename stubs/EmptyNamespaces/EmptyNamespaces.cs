// Stands in for three libraries whose namespaces the game imports and takes nothing from:
// Unity IAP (UnityEngine.Purchasing), the store helpers (Stores) and the encrypted PlayerPrefs
// (ZKWCryptoPlayerPrefs). A using needs its namespace to exist, so each holds one unused placeholder type.
namespace UnityEngine.Purchasing
{
    internal class Placeholder { }
}

namespace Stores
{
    internal class Placeholder { }
}

namespace ZKWCryptoPlayerPrefs
{
    internal class Placeholder { }
}
