using System;
using System.Collections.Generic;
using System.IO;
using LitJson;
using UnityEngine;

/// <summary>
/// Reads the product table Tables/Products.json (beside the game's assembly) into DicData, keyed by
/// sdkId.
/// </summary>
public class ReadData : MonoBehaviour
{
    public static ReadData self;
    public Dictionary<int, Tables.Product> DicData = new Dictionary<int, Tables.Product>();

    void Awake()
    {
        self = this;
        string path = Path.Combine(AppContext.BaseDirectory, "Tables", "Products.json");
        foreach (Tables.Product product in JsonMapper.ToObject<Tables.Product[]>(File.ReadAllText(path)))
            DicData[product.sdkId] = product;
    }
}
