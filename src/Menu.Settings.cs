/*
 * Stores the menu settings and saved login in PlayerPrefs. Each entry's key is the 32-character
 * hex MD5 of a fixed label, and each value is UTF-8 text encrypted with Triple DES and saved as
 * Base64. set_reg writes defaults for any missing key, and load_reg decrypts the keys that exist
 * and pushes them into script_menu_details, display_info, QualitySettings and Menu's own fields.
 * Each set_* method writes one value back and, for resolution and quality, applies it straight
 * away. Calling set_reg before load_reg means load_reg finds every key on a first run.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using System.Security.Cryptography;
using System;

public partial class Menu : MonoBehaviour
{
    /// <summary>
    /// Each entry is written only when its hashed key is absent, so a value the player already
    /// saved is never replaced. The defaults are "1" for ldnhb, qnhb and resnhb, "120" for aimnhb,
    /// and an empty string for the two login entries and version.
    /// </summary>
    private void set_reg()
    {
        // name_pref is reused for every entry, and each time it holds the lowercase hex MD5 of the
        // label, so the stored key never contains the label text itself.
        string name_pref = Md5Sum("ldnhb");
        // These UTF-8 bytes become the Triple DES key, so their length must be a valid key size
        // (16 or 24 bytes) or assigning tdes.Key throws. The same text is repeated in every reader
        // and writer here, and changing it in one place makes values saved through the others fail
        // to decrypt.
        byte[] keys = Encoding.UTF8.GetBytes("PLACEHOLDER_3DES_KEY_24B");

        // This ciphertext is computed up front but used only for ldnhb; each later branch encodes
        // and encrypts its own default.
        byte[] save_value = Encoding.UTF8.GetBytes("1");
        string value_save = encrypt_value(keys, save_value);

        if (!PlayerPrefs.HasKey(name_pref))
        {
            PlayerPrefs.SetString(name_pref, value_save);
        }

        name_pref = Md5Sum("qnhb");
        if (!PlayerPrefs.HasKey(name_pref))
        {
            save_value = Encoding.UTF8.GetBytes("1");
            value_save = encrypt_value(keys, save_value);
            PlayerPrefs.SetString(name_pref, value_save);
        }

        name_pref = Md5Sum("resnhb");
        if (!PlayerPrefs.HasKey(name_pref))
        {
            save_value = Encoding.UTF8.GetBytes("1");
            value_save = encrypt_value(keys, save_value);
            PlayerPrefs.SetString(name_pref, value_save);
        }

        name_pref = Md5Sum("aimnhb");
        if (!PlayerPrefs.HasKey(name_pref))
        {
            // "120" matches the 120f default of aim_sensivity in Menu_Details.
            save_value = Encoding.UTF8.GetBytes("120");
            value_save = encrypt_value(keys, save_value);
            PlayerPrefs.SetString(name_pref, value_save);
        }

        name_pref = Md5Sum("loginusernhb");
        if (!PlayerPrefs.HasKey(name_pref))
        {
            // An empty plaintext still encrypts to one padded 8-byte block, so the stored Base64
            // is not empty and decrypt_value later returns "".
            save_value = Encoding.UTF8.GetBytes(string.Empty);
            value_save = encrypt_value(keys, save_value);
            PlayerPrefs.SetString(name_pref, value_save);
        }

        name_pref = Md5Sum("loginpassnhb");
        if (!PlayerPrefs.HasKey(name_pref))
        {
            save_value = Encoding.UTF8.GetBytes(string.Empty);
            value_save = encrypt_value(keys, save_value);
            PlayerPrefs.SetString(name_pref, value_save);
        }

        name_pref = Md5Sum("version");
        if (!PlayerPrefs.HasKey(name_pref))
        {
            // A missing version key means a first run, so the updates view is flagged before the
            // empty version is stored.
            show_updates = true;
            save_value = Encoding.UTF8.GetBytes(string.Empty);
            value_save = encrypt_value(keys, save_value);
            PlayerPrefs.SetString(name_pref, value_save);
        }
    }

    /// <summary>
    /// Each block runs only if its key exists. It reads the Base64 text, decrypts it with the same
    /// key bytes and parses it. Convert.ToInt32 throws FormatException if a numeric entry does not
    /// decrypt to digits, and Convert.FromBase64String throws if the stored text is not Base64.
    /// </summary>
    private void load_reg()
    {
        string name_pref = Md5Sum("resnhb");
        if (PlayerPrefs.HasKey(name_pref))
        {
            string value_load_en = PlayerPrefs.GetString(name_pref);
            byte[] keys = Encoding.UTF8.GetBytes("PLACEHOLDER_3DES_KEY_24B");
            string value_load = decrypt_value(keys, value_load_en);
            script_menu_details.resolution_setting = Convert.ToInt32(value_load);
            // The parsed choice is stored first so that display_info.set_res receives the same
            // value that set_resolution will later save.
            display_info.set_res(script_menu_details.resolution_setting);
        }

        name_pref = Md5Sum("qnhb");
        if (PlayerPrefs.HasKey(name_pref))
        {
            string value_load_en = PlayerPrefs.GetString(name_pref);
            byte[] keys = Encoding.UTF8.GetBytes("PLACEHOLDER_3DES_KEY_24B");
            string value_load = decrypt_value(keys, value_load_en);
            script_menu_details.quality_setting = Convert.ToInt32(value_load);

            // Menu choices map to Unity quality indices in reverse: 1→2, 2→1, 3→0. Any other
            // value, such as the field's 0 default, leaves the current quality level unchanged.
            // set_quality uses the same mapping.
            if (script_menu_details.quality_setting == 1)
            {
                QualitySettings.SetQualityLevel(2);
            }
            else if (script_menu_details.quality_setting == 2)
            {
                QualitySettings.SetQualityLevel(1);
            }
            else if (script_menu_details.quality_setting == 3)
            {
                QualitySettings.SetQualityLevel(0);
            }
        }

        name_pref = Md5Sum("ldnhb");
        if (PlayerPrefs.HasKey(name_pref))
        {
            string value_load_en = PlayerPrefs.GetString(name_pref);
            byte[] keys = Encoding.UTF8.GetBytes("PLACEHOLDER_3DES_KEY_24B");
            string value_load = decrypt_value(keys, value_load_en);
            script_menu_details.level_details_setting = Convert.ToInt32(value_load);
        }

        name_pref = Md5Sum("aimnhb");
        if (PlayerPrefs.HasKey(name_pref))
        {
            string value_load_en = PlayerPrefs.GetString(name_pref);
            byte[] keys = Encoding.UTF8.GetBytes("PLACEHOLDER_3DES_KEY_24B");
            string value_load = decrypt_value(keys, value_load_en);
            // The saved text is always an integer because set_aim rounds before saving, so a float
            // sensitivity comes back whole.
            script_menu_details.aim_sensivity = Convert.ToInt32(value_load);
        }

        name_pref = Md5Sum("loginusernhb");
        if (PlayerPrefs.HasKey(name_pref))
        {
            string value_load_en = PlayerPrefs.GetString(name_pref);
            byte[] keys = Encoding.UTF8.GetBytes("PLACEHOLDER_3DES_KEY_24B");
            string value_load = decrypt_value(keys, value_load_en);
            // The stored login name feeds both mail_sign and script_menu_details.mail.
            mail_sign = value_load;
            script_menu_details.mail = value_load;
        }

        name_pref = Md5Sum("loginpassnhb");
        if (PlayerPrefs.HasKey(name_pref))
        {
            string value_load_en = PlayerPrefs.GetString(name_pref);
            byte[] keys = Encoding.UTF8.GetBytes("PLACEHOLDER_3DES_KEY_24B");
            string value_load = decrypt_value(keys, value_load_en);
            pass_sign = value_load;
        }

        name_pref = Md5Sum("version");
        if (PlayerPrefs.HasKey(name_pref))
        {
            string value_load_en = PlayerPrefs.GetString(name_pref);
            byte[] keys = Encoding.UTF8.GetBytes("PLACEHOLDER_3DES_KEY_24B");
            string value_load = decrypt_value(keys, value_load_en);
            // Any mismatch sets show_updates, including the empty string set_reg stores, so
            // updates keep showing on each load until set_version saves the current version.
            if (version != value_load)
            {
                show_updates = true;
            }
        }
    }

    /// <summary>
    /// Saves the choice first and then applies it, always fullscreen: 1 is the full display size, 2
    /// is two thirds and 3 is half. Any other value is saved but leaves the screen as it is.
    /// </summary>
    private void set_resolution()
    {
        string name_pref = Md5Sum("resnhb");
        byte[] keys = Encoding.UTF8.GetBytes("PLACEHOLDER_3DES_KEY_24B");
        byte[] save_value = Encoding.UTF8.GetBytes(script_menu_details.resolution_setting.ToString());
        string value_save = encrypt_value(keys, save_value);
        PlayerPrefs.SetString(name_pref, value_save);

        //# set resolution ======================================
        if (script_menu_details.resolution_setting == 1)
        {
            Screen.SetResolution(display_info.WidthPixels, display_info.HeightPixels, true);
        }
        else if (script_menu_details.resolution_setting == 2)
        {
            // Multiplying before dividing keeps integer precision. For example, 1920×1080 becomes
            // 3840/3 = 1280 by 2160/3 = 720, and a width of 1366 becomes 2732/3 = 910 after
            // truncation.
            int wi = (display_info.WidthPixels * 2) / 3;
            int hi = (display_info.HeightPixels * 2) / 3;
            Screen.SetResolution(wi, hi, true);
        }
        else if (script_menu_details.resolution_setting == 3)
        {
            // Half size, for example 1920×1080 → 960×540. Integer division drops odd remainders,
            // so 1366 → 683 and 767 → 383.
            int wi = display_info.WidthPixels / 2;
            int hi = display_info.HeightPixels / 2;
            Screen.SetResolution(wi, hi, true);
        }
    }

    /// <summary>
    /// Saves quality_setting and applies it with the same reversed mapping as load_reg (1→2, 2→1,
    /// 3→0). Other values are saved without changing the level.
    /// </summary>
    private void set_quality()
    {
        string name_pref = Md5Sum("qnhb");
        byte[] keys = Encoding.UTF8.GetBytes("PLACEHOLDER_3DES_KEY_24B");
        byte[] save_value = Encoding.UTF8.GetBytes(script_menu_details.quality_setting.ToString());
        string value_save = encrypt_value(keys, save_value);
        PlayerPrefs.SetString(name_pref, value_save);

        //# set graphics quality ===========================
        if (script_menu_details.quality_setting == 1)
        {
            QualitySettings.SetQualityLevel(2);
        }
        else if (script_menu_details.quality_setting == 2)
        {
            QualitySettings.SetQualityLevel(1);
        }
        else if (script_menu_details.quality_setting == 3)
        {
            QualitySettings.SetQualityLevel(0);
        }
    }

    /// <summary>
    /// Only saves level_details_setting; nothing in this method applies it.
    /// </summary>
    private void set_levelDetail()
    {
        string name_pref = Md5Sum("ldnhb");
        byte[] keys = Encoding.UTF8.GetBytes("PLACEHOLDER_3DES_KEY_24B");
        byte[] save_value = Encoding.UTF8.GetBytes(script_menu_details.level_details_setting.ToString());
        string value_save = encrypt_value(keys, save_value);
        PlayerPrefs.SetString(name_pref, value_save);
    }

    /// <summary>
    /// aim_sensivity is a float, and Convert.ToInt32 rounds it to the nearest integer, with ties
    /// going to the even one (120.5 → 120, 121.5 → 122), so any fraction is lost on save.
    /// </summary>
    private void set_aim()
    {
        string name_pref = Md5Sum("aimnhb");
        byte[] keys = Encoding.UTF8.GetBytes("PLACEHOLDER_3DES_KEY_24B");
        byte[] save_value = Encoding.UTF8.GetBytes(Convert.ToInt32(script_menu_details.aim_sensivity).ToString());
        string value_save = encrypt_value(keys, save_value);
        PlayerPrefs.SetString(name_pref, value_save);
    }

    /// <summary>
    /// Saves mail_sign and pass_sign under two separate keys. Both must be non-null, because
    /// Encoding.GetBytes throws ArgumentNullException for a null string.
    /// </summary>
    private void set_login()
    {
        string name_pref = Md5Sum("loginusernhb");
        byte[] keys = Encoding.UTF8.GetBytes("PLACEHOLDER_3DES_KEY_24B");
        byte[] save_value = Encoding.UTF8.GetBytes(mail_sign);
        string value_save = encrypt_value(keys, save_value);
        PlayerPrefs.SetString(name_pref, value_save);

        name_pref = Md5Sum("loginpassnhb");
        keys = Encoding.UTF8.GetBytes("PLACEHOLDER_3DES_KEY_24B");
        save_value = Encoding.UTF8.GetBytes(pass_sign);
        value_save = encrypt_value(keys, save_value);
        PlayerPrefs.SetString(name_pref, value_save);
    }

    /// <summary>
    /// Storing the running version makes the comparison in load_reg match on later launches, so
    /// show_updates is no longer raised by it.
    /// </summary>
    private void set_version()
    {
        string name_pref = Md5Sum("version");
        byte[] keys = Encoding.UTF8.GetBytes("PLACEHOLDER_3DES_KEY_24B");
        byte[] save_value = Encoding.UTF8.GetBytes(version);
        string value_save = encrypt_value(keys, save_value);
        PlayerPrefs.SetString(name_pref, value_save);
    }

    /// <summary>
    /// Encrypts with Triple DES in ECB mode, which uses no IV, so decrypt_value can reverse it with
    /// the key alone. The provider's default PKCS7 padding rounds the length up to the next 8-byte
    /// block. For example, "120" (3 bytes) becomes 8 bytes, which is 12 Base64 characters.
    /// </summary>
    private string encrypt_value(byte[] secret, byte[] value)
    {
        TripleDES tdes = new TripleDESCryptoServiceProvider();
        tdes.Key = secret;
        tdes.Mode = CipherMode.ECB;
        ICryptoTransform cTransform = tdes.CreateEncryptor();
        byte[] resultArray = cTransform.TransformFinalBlock(value, 0, value.Length);
        return System.Convert.ToBase64String(resultArray, 0, resultArray.Length);
    }

    /// <summary>
    /// Reverses encrypt_value. The key and mode must match those used to encrypt, and
    /// TransformFinalBlock strips the padding before the bytes are read back as UTF-8.
    /// </summary>
    private string decrypt_value(byte[] secret, string value)
    {
        byte[] myBase64String = System.Convert.FromBase64String(value);
        TripleDES tdes = new TripleDESCryptoServiceProvider();
        tdes.Key = secret;
        tdes.Mode = CipherMode.ECB;
        ICryptoTransform cPrivate = tdes.CreateDecryptor();
        byte[] secvalue = cPrivate.TransformFinalBlock(myBase64String, 0, myBase64String.Length);
        return Encoding.UTF8.GetString(secvalue);
    }

    /// <summary>
    /// Returns the MD5 of the UTF-8 bytes as lowercase hex. Menu uses it to build every PlayerPrefs
    /// key, so the output format must stay stable or saved entries can no longer be found.
    /// </summary>
    public string Md5Sum(string strToEncrypt)
    {
        UTF8Encoding ue = new UTF8Encoding();
        byte[] bytes = ue.GetBytes(strToEncrypt);

        MD5CryptoServiceProvider md5 = new MD5CryptoServiceProvider();
        byte[] hashBytes = md5.ComputeHash(bytes);

        string hashString = string.Empty;

        for (int i = 0; i < hashBytes.Length; i++)
        {
            // Convert.ToString(b, 16) gives "a" for 10, and PadLeft turns that into "0a". Without
            // the padding, bytes below 16 would shorten the string and produce different keys.
            hashString += System.Convert.ToString(hashBytes[i], 16).PadLeft(2, '0');
        }

        // 16 hash bytes at two characters each already make 32 characters, so this PadLeft never
        // changes the result.
        return hashString.PadLeft(32, '0');
    }

    /// <summary>
    /// These nested types are separate from the same-named classes inside Menu_Details and cannot
    /// be swapped for them.
    /// </summary>
    [System.Serializable]
    public class products_details
    {
        public Texture2D pic;
        public string name = string.Empty;
        public string image = string.Empty;
        public string url = string.Empty;

    }

    [System.Serializable]
    public class advers_details
    {
        public Texture2D pic;
        public string name = string.Empty;
        public string image = string.Empty;
        public string url = "http://www.studio.example";
    }

    [System.Serializable]
    public class news_details
    {
        public Texture2D pic;
        public string name = string.Empty;
        public string image = string.Empty;
        public string link = string.Empty;
    }

    [System.Serializable]
    public class messages_details
    {
        public string line1 = string.Empty;
        public string line2 = string.Empty;
    }

    [System.Serializable]
    public class masters_details
    {
        public bool total_users;
        public bool online_users;
        public string ip = string.Empty;
        /// <summary>
        /// These default ports differ from the defaults in Menu_Details.masters_details (23466 and
        /// 50005).
        /// </summary>
        public int mas_port = 23532;
        public int fac_port = 56664;
    }

    [System.Serializable]
    public class advertisement_detail
    {
        public Texture2D pic;
        public string name = string.Empty;
        public string image = string.Empty;
        public string url = "http://www.studio.example";
    }

    [System.Serializable]
    public class best_users_class
    {
        public string name = string.Empty;
        public string mail = string.Empty;
        public int karma;
        public int kill;
        public int death;
        public int rank;
    }

    /// <summary>
    /// Each member has an explicit value from 0 to 19, so reordering the members does not change
    /// their numbers.
    /// </summary>
    public enum menu_items
    {
        login = 0,
        main = 1,
        start = 2,
        profile = 3,
        edit_profile = 4,
        setting = 5,
        about_us = 6,
        advertisment = 7,
        works = 8,
        help = 9,
        help_login = 10,
        select_map = 11,
        servers = 12,
        pic_news1 = 13,
        pic_news2 = 14,
        pic_news3 = 15,
        loading = 16,
        best_users1 = 17,
        best_users2 = 18,
        updates = 19
    }

    /// <summary>
    /// Must be started with StartCoroutine. The AsyncOperation is kept in the async field while the
    /// scene loads, and yielding it resumes the coroutine only once loading has finished.
    /// </summary>
    private IEnumerator LoadALevel(string levelName)
    {
        async = Application.LoadLevelAsync(levelName);
        yield return async;
    }

}
