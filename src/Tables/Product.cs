namespace Tables
{
    /// <summary>
    /// One row of the product table (Tables/Products.json), keyed by sdkId in ReadData.DicData.
    /// </summary>
    public class Product
    {
        public int sdkId;
        public float Price;
        public int ItemId;
        public int level;
        public string name;
    }
}
