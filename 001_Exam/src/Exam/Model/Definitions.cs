/*
 * Loads the clothing items from clothes.json in the working directory once, when the provider is
 * built, and serves them through IDataProvider. It also serves brand and category lists derived
 * from those items, plus a fixed set of price bands. Globals holds the one shared provider
 * instance, which other code reads after assigning it.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace exam.Model
{
    public class ClothesCategory
    {
        public string Title { get; set; }
    }
    public class ClothesBrand
    {
        public string Title { get; set; }
    }
    public class ClothesPrice
    {
        public string Title { get; set; }
        public int PriceFrom { get; set; }
        public int PriceTo { get; set; }
    }

    internal class Globals
    {
        public static IDataProvider dataProvider;
    }

    public class JsonDataProvider : IDataProvider
    {
        List<Clothes> clothes;

        public JsonDataProvider()
        {
            System.Runtime.Serialization.Json.DataContractJsonSerializer ser = new System.Runtime.Serialization.Json.DataContractJsonSerializer(typeof(Clothes[]));
            // ReadObject reads the whole stream as an array of Clothes, so a missing file or
            // malformed JSON throws inside the constructor.
            using (StreamReader sr = new StreamReader("./clothes.json")) clothes = ((Clothes[])ser.ReadObject(sr.BaseStream)).ToList();
        }

        public IEnumerable<Clothes> GetClothes()
        {
            return clothes;
        }

        public IEnumerable<ClothesBrand> GetClothesBrands()
        {
            // DistinctBy keeps the first item for each brand, so brands A, B, A yield two entries,
            // A then B. The query is lazy and builds new ClothesBrand objects on every
            // enumeration.
            return clothes.DistinctBy(b => b.Brand).Select(b => new ClothesBrand { Title = b.Brand });
        }

        public IEnumerable<ClothesCategory> GetClothesCategories()
        {
            // Same first-seen, lazy projection as the brand list, keyed on Category.
            return clothes.DistinctBy(b => b.Category).Select(b => new ClothesCategory { Title = b.Category });
        }

        public IEnumerable<ClothesPrice> GetClothesPrices()
        {
            // Adjacent bands share a boundary: 10000 is both PriceTo of the first band and
            // PriceFrom of the second, so the band a value of 10000 lands in depends on how a
            // caller compares.
            return new ClothesPrice[]
        {
            new ClothesPrice { Title = "До 10.000", PriceFrom = 0, PriceTo = 10000 },
            new ClothesPrice { Title = "От 10.000 до 30.000", PriceFrom = 10000, PriceTo = 30000 },
            new ClothesPrice { Title = "От 30.000 до 70.000", PriceFrom = 30000, PriceTo = 70000 },
            new ClothesPrice { Title = "Дороже 70.000", PriceFrom = 70000, PriceTo = 300000 },
        };
        }
    }

    interface IDataProvider
    {
        IEnumerable<Clothes> GetClothes();
        IEnumerable<ClothesBrand> GetClothesBrands();
        IEnumerable<ClothesCategory> GetClothesCategories();
        IEnumerable<ClothesPrice> GetClothesPrices();
    }
}
