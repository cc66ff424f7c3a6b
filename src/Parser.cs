/*
 * Reads three XML sets (catalogue, materials, colours) plus the saved-design list into
 * GlobalVariables, building lookup dictionaries and split lists from them. Read checks the
 * persistent data path first and falls back to Resources, so every Save* call, which goes through
 * Write to that path, replaces the shipped data on the next load. GetCurrentDesign turns the part
 * ids stored in a design into the catalogue objects that LoadAll has put into GlobalVariables, so
 * LoadAll has to run first.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Serialization;
using UnityEngine;

/*
 * Reads the game's data into GlobalVariables and writes what the game changes. Shipped data is
 * XML under Resources/XML; a file of the same name under GetDataPath() (written by the game) is
 * read in its place.
 */
public static class Parser
{
    /// <summary>Parts and accessories of the catalogue (XML/Catalogue).</summary>
    public class Catalogue
    {
        public List<BackShoe> backShoes = new List<BackShoe>();
        public List<FrontShoe> frontShoes = new List<FrontShoe>();
        public List<BackSole> backSoles = new List<BackSole>();
        public List<FrontSole> frontSoles = new List<FrontSole>();
        public List<Accessories> ribbons = new List<Accessories>();
        public List<Accessories> rhinestones = new List<Accessories>();
    }

    /// <summary>The palette and its colour pairs (XML/SavedColors).</summary>
    public class Colors
    {
        public List<MaterialColor> colors = new List<MaterialColor>();
        public List<MaterialColorCombination> combinations = new List<MaterialColorCombination>();
    }

    /// <summary>
    /// Path relative to the data folder and to Resources/XML, without the ".xml" extension.
    /// </summary>
    const string SaveItemsFile = "SAVED_DESIGNS/SaveItems";

    public static string GetDataPath()
    {
        return Application.persistentDataPath;
    }

    /// <summary>
    /// Loads every catalogue into GlobalVariables and starts an empty current shoe.
    /// </summary>
    public static void LoadAll()
    {
        Catalogue catalogue = Read<Catalogue>("Catalogue");
        // Groups parts by shoe type; a part with a null typeOfShoes makes ToDictionary throw.
        GlobalVariables.dicBackShoes = catalogue.backShoes.GroupBy(p => p.typeOfShoes).ToDictionary(g => g.Key, g => g.ToList());
        GlobalVariables.dicFrontShoes = catalogue.frontShoes.GroupBy(p => p.typeOfShoes).ToDictionary(g => g.Key, g => g.ToList());
        GlobalVariables.listBackSoles = catalogue.backSoles;
        // One front-sole list is split in two: regular soles and platforms, which
        // RefreshScrollHolder picks between by heel.
        GlobalVariables.listFrontSoles = catalogue.frontSoles.Where(s => !s.isPlatform).ToList();
        GlobalVariables.listTypeOfPlatform = catalogue.frontSoles.Where(s => s.isPlatform).ToList();
        GlobalVariables.listOfRibbons = catalogue.ribbons;
        GlobalVariables.listOfRhinestones = catalogue.rhinestones;

        GlobalVariables.listOfAllMaterials = Read<List<SubstanceMaterial>>("SavedMaterials");
        // Ids must be unique, since ToDictionary throws on a repeated key; materials of any other
        // group appear only in the full list.
        GlobalVariables.dicOfAllMaterials = GlobalVariables.listOfAllMaterials.ToDictionary(m => m.id);
        GlobalVariables.listOfMaterialsForSole = GlobalVariables.listOfAllMaterials.Where(m => m.groupName == "Sole").ToList();
        GlobalVariables.listOfMaterialsForMetal = GlobalVariables.listOfAllMaterials.Where(m => m.groupName == "Metal").ToList();
        GlobalVariables.listOfMaterialsForOtherParts = GlobalVariables.listOfAllMaterials.Where(m => m.groupName == "OtherParts").ToList();

        Colors colors = Read<Colors>("SavedColors");
        GlobalVariables.listOfColors = colors.colors;
        GlobalVariables.dicOfColors = colors.colors.ToDictionary(c => c.id);
        GlobalVariables.listOfColorCombinations = colors.combinations;
        GlobalVariables.dicOfColorCombinations = colors.combinations.ToDictionary(c => c.id);

        // A design is hidden when PlayerPrefs holds "deleted" under its "<userName>_<indexName>"
        // key; the file itself stays.
        GlobalVariables.listSaveItem = Read<List<SaveItem>>(SaveItemsFile)
            .Where(s => PlayerPrefs.GetString(s.userName + "_" + s.indexName) != "deleted").ToList();
        GlobalVariables.currentShoe = new Shoe();
    }

    /// <summary>
    /// Loads a saved design into GlobalVariables.currentShoe; its parts are the catalogue's own
    /// objects and the placed accessories of the shoe before it are carried over, so they can be
    /// cleared.
    /// </summary>
    public static Shoe GetCurrentDesign(SaveItem item)
    {
        string name = "SAVED_DESIGNS/" + item.userName + "_" + item.indexName;
        // A negative indexName reads the shipped text asset; zero or above reads the file written
        // under the data path.
        Shoe design = item.indexName < 0 ? FromText<Shoe>(Resources.Load<TextAsset>("XML/" + name).text)
            : FromText<Shoe>(File.ReadAllText(Path.Combine(GetDataPath(), name + ".xml")));
        Shoe old = GlobalVariables.currentShoe;
        // The final-view copies belong to the old shoe object and are destroyed now, before the
        // shoe is replaced.
        old.DeleteRefToRightLeft();
        // The placed accessory objects pass to the new design, so the code that later clears them
        // still finds them.
        design.accessories = old.accessories;
        design.backShoe = Find(GlobalVariables.dicBackShoes, design.typeOfShoes, design.idOfBackShoe);
        design.frontShoe = Find(GlobalVariables.dicFrontShoes, design.typeOfShoes, design.idOfFrontShoe);
        design.backSole = GlobalVariables.listBackSoles.Find(p => p.id == design.idOfBackSole);
        // A front sole is looked up in both lists because a saved design may use a platform.
        design.frontSole = GlobalVariables.listFrontSoles.Concat(GlobalVariables.listTypeOfPlatform).FirstOrDefault(p => p.id == design.idOfFrontSole);
        GlobalVariables.currentShoe = design;
        return design;
    }

    static T Find<T>(Dictionary<string, List<T>> dic, string type, int? id) where T : PartOfShoe
    {
        List<T> list;
        // A null id gives null without a lookup; the int comparison with the nullable id is
        // lifted, so it matches only a set id.
        return id != null && dic.TryGetValue(type, out list) ? list.Find(p => p.id == id) : null;
    }

    public static void SaveSaveItems(SaveItem newItem)
    {
        // Passing null adds nothing and just writes the list again, e.g. after entries change.
        if (newItem != null)
        {
            GlobalVariables.listSaveItem.Add(newItem);
        }
        Write(SaveItemsFile, GlobalVariables.listSaveItem);
    }

    public static void SaveColorsXML(string fileName)
    {
        Colors colors = new Colors();
        // Negative ids are the per-part reset colours added at start, so they are not written.
        colors.colors = GlobalVariables.listOfColors.Where(c => c.id >= 0).ToList();
        colors.combinations = GlobalVariables.listOfColorCombinations.Where(c => c.id >= 0).ToList();
        Write(fileName, colors);
    }

    public static void SaveMaterialXML(string fileName)
    {
        Write(fileName, GlobalVariables.listOfAllMaterials);
    }

    /// <summary>
    /// The first download offer not taken yet, in order, or "null" when all are taken.
    /// </summary>
    public static string GetUrlDownloadInstall()
    {
        foreach (string url in GlobalVariables.arrDownloadInstall)
        {
            // An offer counts as taken once PlayerPrefs has a key equal to its text; the result is
            // the text "null", not a null reference.
            if (!PlayerPrefs.HasKey(url))
            {
                return url;
            }
        }
        return "null";
    }

    static T Read<T>(string fileName)
    {
        string path = Path.Combine(GetDataPath(), fileName + ".xml");
        // A persisted file wins over the shipped asset of the same name.
        return FromText<T>(File.Exists(path) ? File.ReadAllText(path) : Resources.Load<TextAsset>("XML/" + fileName).text);
    }

    static T FromText<T>(string xml)
    {
        using (StringReader reader = new StringReader(xml))
        {
            return (T)new XmlSerializer(typeof(T)).Deserialize(reader);
        }
    }

    static void Write<T>(string fileName, T data)
    {
        string path = Path.Combine(GetDataPath(), fileName + ".xml");
        // Creates subfolders such as SAVED_DESIGNS if missing; the StreamWriter then replaces any
        // existing file.
        Directory.CreateDirectory(Path.GetDirectoryName(path));
        using (StreamWriter writer = new StreamWriter(path))
        {
            new XmlSerializer(typeof(T)).Serialize(writer, data);
        }
    }
}
