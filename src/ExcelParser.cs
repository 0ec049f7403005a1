/*
 * Loads game tables and dialog lines from two Excel workbooks when the object wakes. Awake
 * resolves a platform-specific path for each file and hands it to a loader, which reads named
 * worksheets through ExcelReader into the public lists. Two tables are also repacked after reading
 * so their columns can be indexed as arrays. On Android each workbook is first copied out of
 * StreamingAssets into persistent storage, and that copy is what gets read.
 */
using System.Collections.Generic;
using ExcelToObject;
using UnityEngine;

public class ExcelParser : MonoBehaviour 
{
    /// <summary>
    /// The initial empty lists are placeholders; each loader assigns a new list from ReadList, so
    /// anything set in the Inspector is replaced.
    /// </summary>
    public List<Data_Monster> data_monster = new List<Data_Monster>();
    public List<Soul> data_soul = new List<Soul>();
    public List<SwordInfo> data_sword = new List<SwordInfo>();
    public List<Data_Rp> data_rp = new List<Data_Rp>();
    public List<Quest_Reward> data_quest_reward= new List<Quest_Reward>();
    public List<Sword_Ability> data_sword_ability = new List<Sword_Ability>();
    public List<Auto_Soul> data_auto_soul = new List<Auto_Soul>();
    public List<Sword_Skin> data_sword_skin = new List<Sword_Skin>();

    public List<Dialog_Character> dialog_opening = new List<Dialog_Character>();
    public List<Dialog_Character> dialog_swordsmanship = new List<Dialog_Character>();
    public List<Dialog_Character> dialog_egoswordlv = new List<Dialog_Character>();
    public List<Dialog_Character> dialog_rebirth = new List<Dialog_Character>();
    public List<Dialog_Character> dialog_sword_stat = new List<Dialog_Character>();
    public List<Dialog_Character> dialog_magic_stone= new List<Dialog_Character>();
    public List<Dialog_Character> dialog_arti_belt = new List<Dialog_Character>();
    public List<Dialog_Character> dialog_arti_book = new List<Dialog_Character>();
    public List<Dialog_Character> dialog_arti_heart = new List<Dialog_Character>();
    public List<Dialog_Character> dialog_arti_eye = new List<Dialog_Character>();

    /// <summary>
    /// Both loads run synchronously here, so the lists are filled before any Start method in the
    /// scene can read them.
    /// </summary>
    void Awake()
    {
        string filePath = pathForDocumentsFile("Data.xlsx");
        LoadFromExcel_question(filePath);

        string filePath_Dialog = pathForDocumentsFile_Dialog("Dialog.xlsx");
        LoadFromExcel_dialog(filePath_Dialog);
    }

    /// <summary>
    /// Each sheet name must exist in the workbook; calling this again replaces every list rather
    /// than appending to it.
    /// </summary>
    public void LoadFromExcel_question(string filePath)
    {
        ExcelReader excelReader = new ExcelReader(filePath);

        data_monster = excelReader.ReadList<Data_Monster>("Monster");
        data_soul = excelReader.ReadList<Soul>("Soul");
        data_sword = excelReader.ReadList<SwordInfo>("Sword");
        data_rp = excelReader.ReadList<Data_Rp>("Rp_System");
        data_quest_reward = excelReader.ReadList<Quest_Reward>("Quest_Reward");
        // Copies the four grade columns into reward_grade, so a grade number 0 to 3 can index the
        // row directly, e.g. reward_grade[2] holds quest_grade_2.
        for(int i=0;i<data_quest_reward.Count;i++)
        {
            data_quest_reward[i].reward_grade = new string[4];
            data_quest_reward[i].reward_grade[0] = data_quest_reward[i].quest_grade_0;
            data_quest_reward[i].reward_grade[1] = data_quest_reward[i].quest_grade_1;
            data_quest_reward[i].reward_grade[2] = data_quest_reward[i].quest_grade_2;
            data_quest_reward[i].reward_grade[3] = data_quest_reward[i].quest_grade_3;
        }
        data_sword_ability = excelReader.ReadList<Sword_Ability>("Sword_Ability");
        // Packs seven ability columns into one array in a fixed order, e.g. ability[3] is the
        // row's tap_soul; reordering these lines changes what every index means to callers.
        for(int i=0;i<data_sword_ability.Count;i++)
        {
            data_sword_ability[i].ability = new int[7];
            data_sword_ability[i].ability[0] = data_sword_ability[i].atk_boost;
            data_sword_ability[i].ability[1] = data_sword_ability[i].atk_bonus;
            data_sword_ability[i].ability[2] = data_sword_ability[i].crit_mult;
            data_sword_ability[i].ability[3] = data_sword_ability[i].tap_soul;
            data_sword_ability[i].ability[4] = data_sword_ability[i].drop_soul;
            data_sword_ability[i].ability[5] = data_sword_ability[i].soul_atk_boost;
            data_sword_ability[i].ability[6] = data_sword_ability[i].dash_atk_boost;
        }
        data_auto_soul = excelReader.ReadList<Auto_Soul>("Auto_Soul");
        data_sword_skin = excelReader.ReadList<Sword_Skin>("Sword_Skin");
    }

    public void LoadFromExcel_dialog(string filePath)
    {
        ExcelReader excelReader = new ExcelReader(filePath);
        // Field and sheet names differ in places, e.g. dialog_sword_stat reads
        // Dialog_Egosword_Stat, and the four artifact lists read Dialog_Artifact_1 to 4 in belt,
        // book, heart, eye order.
        dialog_opening = excelReader.ReadList<Dialog_Character>("Dialog_Opening");
        dialog_swordsmanship = excelReader.ReadList<Dialog_Character>("Dialog_Swordsmanship");
        dialog_egoswordlv = excelReader.ReadList<Dialog_Character>("Dialog_Egosword_Level");
        dialog_rebirth = excelReader.ReadList<Dialog_Character>("Dialog_Rebirth");
        dialog_sword_stat = excelReader.ReadList<Dialog_Character>("Dialog_Egosword_Stat");
        dialog_magic_stone = excelReader.ReadList<Dialog_Character>("Dialog_Magicstone");
        dialog_arti_belt = excelReader.ReadList<Dialog_Character>("Dialog_Artifact_1");
        dialog_arti_book = excelReader.ReadList<Dialog_Character>("Dialog_Artifact_2");
        dialog_arti_heart = excelReader.ReadList<Dialog_Character>("Dialog_Artifact_3");
        dialog_arti_eye = excelReader.ReadList<Dialog_Character>("Dialog_Artifact_4");
    }


    /// <summary>
    /// Returns a path ExcelReader can open on the running platform; outside Android it only joins
    /// filename to a folder, while on Android it copies the file out first.
    /// </summary>
    public string pathForDocumentsFile(string filename)
    {
        if (Application.platform == RuntimePlatform.IPhonePlayer)
        {
            string path = Application.dataPath.Substring(0, Application.dataPath.Length - 5);
            // In an iOS player, StreamingAssets content sits under dataPath/Raw.
            path = Application.dataPath + "/Raw/";
            return System.IO.Path.Combine(path, filename);
        }
        else if (Application.platform == RuntimePlatform.Android)
        {
            string persistentPath = string.Empty;
            // This branch uses the literal Data.xlsx for both source and destination, so the
            // result does not depend on filename.
            string sourcePath = System.IO.Path.Combine(Application.streamingAssetsPath, "Data.xlsx");
            WWW reader = new WWW(sourcePath);
            // Android StreamingAssets live inside the APK and are read through WWW; this loop
            // blocks Awake until the whole file is in memory, since the bytes are written out
            // next.
            while (!reader.isDone) { }

            string destPath = Application.persistentDataPath + "/Data.xlsx";
            // Overwrites any earlier copy on each launch, so the read always reflects the workbook
            // shipped in the build.
            System.IO.File.WriteAllBytes(destPath, reader.bytes);
            persistentPath = destPath;
            return persistentPath;
        }
        else
        {
            string path = Application.dataPath;
            // Editor and desktop case; e.g. dataPath /Game/Assets gives
            // /Game/Assets/StreamingAssets/Data.xlsx, with Path.Combine adding no extra separator
            // after the trailing slash.
            path = Application.dataPath + "/StreamingAssets/";
            return System.IO.Path.Combine(path, filename);
        }
    }
    /// <summary>
    /// Same platform rules as pathForDocumentsFile, except the Android branch always copies
    /// Dialog.xlsx.
    /// </summary>
    public string pathForDocumentsFile_Dialog(string filename)
    {
        if (Application.platform == RuntimePlatform.IPhonePlayer)
        {
            string path = Application.dataPath.Substring(0, Application.dataPath.Length - 5);
            path = Application.dataPath + "/Raw/";
            return System.IO.Path.Combine(path, filename);
        }
        else if (Application.platform == RuntimePlatform.Android)
        {
            string persistentPath = string.Empty;
            string sourcePath = System.IO.Path.Combine(Application.streamingAssetsPath, "Dialog.xlsx");
            WWW reader = new WWW(sourcePath);
            while (!reader.isDone) { }

            string destPath = Application.persistentDataPath + "/Dialog.xlsx";
            System.IO.File.WriteAllBytes(destPath, reader.bytes);
            persistentPath = destPath;
            return persistentPath;
        }
        else
        {
            string path = Application.dataPath;
            path = Application.dataPath + "/StreamingAssets/";
            return System.IO.Path.Combine(path, filename);
        }
    }
}
