/*
 * A store product id paired with its Unity Purchasing product type, marked serializable.
 */
using System;
using UnityEngine.Purchasing;

namespace Norvelix
{
    [Serializable]
    public class StoreProductData
    {
        public string _id;
        public ProductType _type;

        public StoreProductData(string id, ProductType type)
        {
            _id = id;
            _type = type;
        }
    }
}
