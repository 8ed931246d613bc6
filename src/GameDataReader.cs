/*
 * Loads level data from the Resources XML asset CustomData/GameData into serializable objects:
 * seasons contain series, and series contain levels. Awake keeps the first instance alive across
 * scene loads through a static flag and destroys later ones. It then parses the asset if it was
 * found. Parsing descends through the last child at each level and reads leaf elements by name, so
 * the position of containers matters but leaf order does not. A matching reader turns a gun-store
 * layout into stores of guns.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Xml;

public class GameDataReader : MonoBehaviour
{
    public List<Seasons> AllSeason;
    public List<GunStore> AllGuns;
    TextAsset GameData;   
    TextAsset GunStoreData;
    /// <summary>
    /// Static, so it is shared by every instance and never reset; once set, any instance created
    /// later is destroyed.
    /// </summary>
    static bool isLoaded = false;

    // Load Game Data only once and destroy back Instances

    void Awake()
    {
        if (!isLoaded)
        {

            isLoaded = true;
            DontDestroyOnLoad(gameObject);
        }
        else
        {
            Destroy(gameObject);
        }
        GameData = Resources.Load("CustomData/GameData") as TextAsset;
        if (GameData != null)
        {
            ReadingSeason(GameData.text);
        }
    }

    /// <summary>
    /// Replaces AllSeason with a fresh list. Each child of the last child of the document's last
    /// node becomes one season, and each season's name is printed.
    /// </summary>
    private void ReadingSeason(string file)
    {
        XmlDocument xmlDoc = new XmlDocument();
        xmlDoc.XmlResolver = null;
        xmlDoc.LoadXml(file);
        XmlNode totalData = xmlDoc.LastChild.LastChild;
        AllSeason = new List<Seasons>();
       

        for (int i = 0; i < totalData.ChildNodes.Count; i++)
        {
            XmlNode SeasonData = totalData.ChildNodes.Item(i);

            Seasons season = new Seasons(SeasonData);
            print(season.Name);
            AllSeason.Add(season);

        }
    }

    /// <summary>
    /// Uses the same layout as ReadingSeason. Each child element becomes a store named after that
    /// element.
    /// </summary>
    void ReadingGunStore(string file)
    {
        XmlDocument xmlDoc = new XmlDocument();
        xmlDoc.XmlResolver = null;
        xmlDoc.LoadXml(file);
        XmlNode totalData = xmlDoc.LastChild.LastChild;
        AllGuns = new List<GunStore>();

        for (int i = 0; i < totalData.ChildNodes.Count; i++)
        {
            XmlNode GunData= totalData.ChildNodes.Item(i);

            AllGuns.Add(new GunStore(GunData));

        }
    }




    [System.Serializable]
    public class GunStore
    {

        public string Name;
        public List<MyGuns> listOfGuns;

        /// <summary>
        /// The store name is the element name, and every child element is parsed as one gun.
        /// </summary>
        public GunStore(XmlNode StoreNode)
        {
            listOfGuns = new List<MyGuns>();
            Name = StoreNode.Name;

            for (int j = 0; j < StoreNode.ChildNodes.Count; j++)
            {
                XmlNode GunNode = StoreNode.ChildNodes.Item(j);

                listOfGuns.Add(new MyGuns(GunNode));
            }

        }


    }

    [System.Serializable]
    public class MyGuns
    {

        public string Name;
        public string PriceType;
        public int Price;
        public int Clip;
        public int Accuracy;
        public int Damage;
        public int Range;

        /// <summary>
        /// Unmatched child names are ignored and missing ones leave fields at 0 or null. If a name
        /// repeats, the last one wins, and int.Parse throws on non-numeric text.
        /// </summary>
        public MyGuns(XmlNode gunNode)
        {
            for (int k = 0; k < gunNode.ChildNodes.Count; k++)
            {
                XmlNode gun = gunNode.ChildNodes.Item(k);
                if (gun.Name.Equals("name"))
                    Name = gun.InnerText;


                else if (gun.Name.Equals("price_value"))
                {
                    Price = int.Parse(gun.InnerText);
                }
                else if (gun.Name.Equals("price_type"))
                {
                    PriceType = gun.InnerText;
                }

                else if (gun.Name.Equals("clip"))
                {
                    Clip = int.Parse(gun.InnerText);
                }
                else if (gun.Name.Equals("accuracy"))
                {
                    Accuracy = int.Parse(gun.InnerText);
                }
                else if (gun.Name.Equals("damage"))
                {
                    Damage = int.Parse(gun.InnerText);
                }
                else if (gun.Name.Equals("range"))
                    Range = int.Parse(gun.InnerText);
            }
        }

    }

    [System.Serializable]
    public class Seasons
    {
        public string Name;
        public List<Series> listOfSeries;

        /// <summary>
        /// Series are read from the children of the season element's last child; the season's other
        /// children are skipped.
        /// </summary>
        public Seasons(XmlNode SeasonDataNode)
        {
            listOfSeries = new List<Series>();
            Name = SeasonDataNode.Name;
            for (int i = 0; i < SeasonDataNode.LastChild.ChildNodes.Count; i++)
            {
                XmlNode seriesNode = SeasonDataNode.LastChild.ChildNodes.Item(i);
                listOfSeries.Add(new Series(seriesNode));
            }

        }

        /// <summary>
        /// id is a zero-based position in listOfSeries. An out-of-range id throws
        /// ArgumentOutOfRangeException.
        /// </summary>
        public Series getSeriesWithID(int id)
        {
            return listOfSeries[id];
        }

    }


    [System.Serializable]
    public class Series
    {
        public string Name;
        public List<Levels> listOfLevels;
        public Series(XmlNode seriesNode)
        {
            listOfLevels = new List<Levels>();
            Name = seriesNode.Name;
            // The parameter is reassigned, so levels come from the series element's last child,
            // after the name has been taken from the series itself.
            seriesNode = seriesNode.LastChild;
            for (int i = 0; i < seriesNode.ChildNodes.Count; i++)
            {
                XmlNode levelDataNode = seriesNode.ChildNodes.Item(i);
                listOfLevels.Add(new Levels(levelDataNode));
            }
        }

        /// <summary>
        /// Indexes by list position, not by the levelNo read from the "number" element.
        /// </summary>
        public Levels getLevelsWithId(int id)
        {
            return listOfLevels[id];
        }

    }

    [System.Serializable]
    public class Levels
    {
        public string Objective;
        public float LevelTime;
        public int GoldReward;
        public int CashReward;
        public int Xp;
        public string Gun;
        public int Chiefs;
        public int Commandors;
        public int Soldiers;
        public int Rangers;
        public string MainTarget;
        public string GunType;
        /// <summary>
        /// Filled from the "number" element; it stays 0 if that element is missing.
        /// </summary>
        public int levelNo { get; set; }

        /// <summary>
        /// Only the elements named below are read; fields with no matching element keep their
        /// default values.
        /// </summary>
        public Levels(XmlNode levelDataNode)
        {

            for (int i = 0; i < levelDataNode.ChildNodes.Count; i++)
            {
                XmlNode level = levelDataNode.ChildNodes.Item(i);
                {
                    if (level.Name.Equals("number"))
                    {
                        levelNo = int.Parse(level.InnerText);

                    }
                    else if (level.Name.Equals("objective"))
                        Objective = level.InnerText;
                    else if (level.Name.Equals("reward_gold"))
                    {
                        GoldReward = int.Parse(level.InnerText);
                    }
                    else if (level.Name.Equals("reward_cash"))
                    {
                        CashReward = int.Parse(level.InnerText);
                    }
                    else if (level.Name.Equals("gun"))
                        Gun = level.InnerText;
                    else if (level.Name.Equals("xp"))
                    {
                        Xp = int.Parse(level.InnerText);
                    }
                    else if(level.Name.Equals("chief"))
                        Chiefs = int.Parse(level.InnerText);

                    else if (level.Name.Equals("time"))
                        LevelTime = float.Parse(level.InnerText);
                    else if (level.Name.Equals("target"))
                        MainTarget = level.InnerText;

                }
            }
        }
    }




}
