/*
 * Supplies store product data keyed by string id.
 */
using System.Collections.Generic;

namespace Norvelix
{
    public interface IStoreInitializer
    {
        Dictionary<string, StoreProductData> GetStoreIDs();
    }
}
