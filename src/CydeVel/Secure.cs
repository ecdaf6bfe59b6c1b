/*
 * Tracks a trial or registration state by keeping the same three values (password, install time
 * and last use time) in three places: a file in the user's application data folder and two
 * registry keys under the current user. WriteDataToStorage encrypts every value with TripleDES and
 * writes all three copies. ReadDataFromStorage decrypts them and reports Ok only when all three
 * copies are readable and identical, Broken when they disagree or only some are readable, and
 * Empty when none are. Algorithm runs on the shared Instance, reads the stores and sets
 * IsRegistered, and in one branch RemainingDays, writing initial data when nothing is stored.
 * EnterPassword rewrites the stores with a new password only after a successful read.
 */
using System;
using System.Text;
using System.IO;
using System.Configuration;
using System.Security.Cryptography;
using Microsoft.Win32;
using System.Text.RegularExpressions;

namespace CydeVel
{
    public class Secure
    {
       /// <summary>
       /// Single shared instance created when the type loads; the constructor is private, so other
       /// code reaches this state through Instance, whose setter also allows replacing it.
       /// </summary>
       static Secure _Instance = new Secure();
       /// <summary>
       /// Registry subkey under HKEY_CURRENT_USER holding the second copy of the stored values,
       /// under the value names uid, uid1 and uid2.
       /// </summary>
       string globalPath = @"Software\SyteDor\CommonJO";

       /// <summary>
       /// Registry subkey for the third copy, under the value names com, common and common1.
       /// </summary>
       string globalPath2 = @"Software\Common\CommonJO";

       public static Secure Instance
       {
           get { return _Instance; }
           set { _Instance = value; }
       }

       Secure()
       {
       }


       /// <summary>
       /// Held as a long but exposed as an int; inside this class only Algorithm assigns it, from
       /// the day count that dayDifPutPresent returns.
       /// </summary>
       long _remainingDays = 0;

       ApplicationStat _isRegistered;
       public int RemainingDays
       {
           get
           {
               return (int)_remainingDays;
           }
           set
           {
               _remainingDays = value;
           }
       }

       public ApplicationStat IsRegistered
       {
           get { return _isRegistered; }
           set
           {
               _isRegistered = value; 
           }
       }


       /// <summary>
       /// Reads the file copy and both registry copies, each in its own try block, so a failure in
       /// one only marks that store as missing. Every value was encrypted with a one-character
       /// suffix naming its store ("1", "2" or "3"), so each decrypted value has its last character
       /// cut before comparison. The DateTime.Parse calls sit outside the try blocks, so a date
       /// that decrypts but does not parse throws out of this method.
       /// </summary>
       public DataStorage ReadDataFromStorage()
       {
           DataStorage data = new DataStorage();
           // Starts as Ok; only the checks at the end of the method change it.
           data.Status = DataStorageStatus.Ok;

           string regPw = "";
           string regInstallDate = "";
           string regLastUseDate = "";

           string regPw1 = "";
           string regInstallDate1 = "";
           string regLastUseDate1 = "";

           string regPw2 = "";
           string regInstallDate2 = "";
           string regLastUseDate2 = "";

           // Set to false by the catch if any step of reading, matching or decrypting the file
           // copy fails.
           bool store1 = true;
           try
           {
               string strPath = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData);
               strPath = Path.Combine(strPath, "JO.dat");
               // The file holds three Base64 tokens separated by single spaces, as
               // WriteDataToStorage writes them; ReadAllText throws when the file is missing,
               // which marks this store unavailable.
               string regValues = File.ReadAllText(strPath);
               // Base64 text contains no whitespace, so each \S+ group captures one whole token:
               // group 1 is the password, group 2 the install time and group 3 the last use time.
               Regex re = new Regex(@"(\S+)\s(\S+)\s(\S+)");
               System.Text.RegularExpressions.Match m = re.Match(regValues);
               regPw = Decrypt(m.Groups[1].ToString(), true);
               // Drops the store suffix added on write; for example "--1" becomes "--".
               regPw = regPw.Substring(0, regPw.Length - 1);
               regInstallDate = Decrypt(m.Groups[2].ToString(), true);
               regInstallDate = regInstallDate.Substring(0, regInstallDate.Length - 1);
               regLastUseDate = Decrypt(m.Groups[3].ToString(), true);
               regLastUseDate = regLastUseDate.Substring(0, regLastUseDate.Length - 1);
           }
           catch
           {
               store1 = false;
           }

           bool store2 = true;
           try
           {
               // CreateSubKey opens the key or creates an empty one; on an empty key GetValue
               // returns null, Convert.FromBase64String throws on null, and the catch marks this
               // store missing.
               RegistryKey keyLM = Registry.CurrentUser.CreateSubKey(globalPath);
               regPw1 = Decrypt((string)keyLM.GetValue("uid"), true);
               regPw1 = regPw1.Substring(0, regPw1.Length - 1);
               regInstallDate1 = Decrypt((string)keyLM.GetValue("uid1"), true);
               regInstallDate1 = regInstallDate1.Substring(0, regInstallDate1.Length - 1);
               regLastUseDate1 = Decrypt((string)keyLM.GetValue("uid2"), true);
               regLastUseDate1 = regLastUseDate1.Substring(0, regLastUseDate1.Length - 1);
           }
           catch
           {
               store2 = false;
           }


           bool store3 = true;
           try
           {
               RegistryKey keyLM = Registry.CurrentUser.CreateSubKey(globalPath2);
               regPw2 = Decrypt((string)keyLM.GetValue("com"), true);
               regPw2 = regPw2.Substring(0, regPw2.Length - 1);
               regInstallDate2 = Decrypt((string)keyLM.GetValue("common"), true);
               regInstallDate2 = regInstallDate2.Substring(0, regInstallDate2.Length - 1);
               regLastUseDate2 = Decrypt((string)keyLM.GetValue("common1"), true);
               regLastUseDate2 = regLastUseDate2.Substring(0, regLastUseDate2.Length - 1);
           }
           catch
           {
               store3 = false;
           }

           if (store1 && store2 && store3)
           {
               // Compares each field across the three stores; one differing value, such as a last
               // use time changed in only one registry key, makes the whole read Broken and no
               // values are returned.
               if (regPw != regPw1 || regPw1 != regPw2 || regInstallDate != regInstallDate1 || regInstallDate1 != regInstallDate2 || regLastUseDate != regLastUseDate2 || regLastUseDate != regLastUseDate1)
               {
                   data.Status = DataStorageStatus.Broken;
                   return data;
               }
               data.Password = regPw;
               // The dates are parsed using the current culture's format, the same one
               // DateTime.ToString() used when WriteDataToStorage wrote them.
               data.InstallTime = DateTime.Parse(regInstallDate);
               data.UseTime = DateTime.Parse(regLastUseDate);
           }
               else if (store1 || store2 || store3)
           {
               // Some stores were readable but not all three, which is reported the same way as a
               // mismatch.
               data.Status = DataStorageStatus.Broken;
           }
           else
           {
               // No store was readable, which Algorithm treats as a first run.
               data.Status = DataStorageStatus.Empty;
           }
           return data;
       }

       /// <summary>
       /// Writes all three copies from the same data, adding each store's suffix before encryption,
       /// so the three stores hold different ciphertexts for equal values. The writes go in order
       /// (file, first key, second key). A failure stops at that point and returns false, which can
       /// leave the stores out of step; the next ReadDataFromStorage then reports Broken.
       /// </summary>
       public bool WriteDataToStorage(DataStorage data)
       {
           try
           {

               string regPw = Secure.Encrypt(data.Password + "1", true);
               // DateTime.ToString() keeps no fractional seconds, so a time read back matches the
               // written one only to the second.
               string regInstallDate = Secure.Encrypt(data.InstallTime.ToString() + "1", true);
               string regLastUseDate = Secure.Encrypt(data.UseTime.ToString() + "1", true);

               string regPw1 = Secure.Encrypt(data.Password + "2", true);
               string regInstallDate1 = Secure.Encrypt(data.InstallTime.ToString() + "2", true);
               string regLastUseDate1 = Secure.Encrypt(data.UseTime.ToString() + "2", true);

               string regPw2 = Secure.Encrypt(data.Password + "3", true);
               string regInstallDate2 = Secure.Encrypt(data.InstallTime.ToString() + "3", true);
               string regLastUseDate2 = Secure.Encrypt(data.UseTime.ToString() + "3", true);

               string strPath = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData);
               strPath = Path.Combine(strPath, "JO.dat");
               // Single spaces between the tokens match the pattern that ReadDataFromStorage uses
               // to split them.
               File.WriteAllText(strPath, regPw + " " + regInstallDate + " " + regLastUseDate);



               RegistryKey keyLM = Registry.CurrentUser.CreateSubKey(globalPath);                         // for backup info
               keyLM.SetValue("uid", regPw1);
               keyLM.SetValue("uid1", regInstallDate1);
               keyLM.SetValue("uid2", regLastUseDate1);


               RegistryKey keyLM1 = Registry.CurrentUser.CreateSubKey(globalPath2);                         // for backup info
               keyLM1.SetValue("com", regPw2);
               keyLM1.SetValue("common", regInstallDate2);
               keyLM1.SetValue("common1", regLastUseDate2);

               return true;
           }
               catch
           {
               return false;
           }
       }

       
       /// <summary>
       /// Reads the stores and sets state by status. Ok checks the stored password and otherwise
       /// computes the remaining trial days. Empty writes a fresh record with the password "--" and
       /// both times set to now. Broken only sets IsRegistered.
       /// </summary>
       public void Algorithm()
       {
           DataStorage dataStorage = ReadDataFromStorage();
           switch (dataStorage.Status)
           {
               case DataStorageStatus.Ok:
                   // "--" is the password written on first run, so it is never passed to
                   // checkPassword.
                   if (dataStorage.Password != "--" && checkPassword(dataStorage.Password))
                   {
                       this.IsRegistered = ApplicationStat.Registered;
                   }
                   else
                   {
                       // Returns either "Expired" or a decimal count of remaining days, which
                       // int.Parse below converts.
                       string dayDifference = dayDifPutPresent((dataStorage.InstallTime), dataStorage.UseTime);
                       if (dayDifference == "Expired")
                       {
                           this.IsRegistered = ApplicationStat.Registered;
                       }
                       else
                       {
                           _remainingDays = int.Parse(dayDifference);
                           IsRegistered = ApplicationStat.Registered;
                       }
                   }
               break;
               case DataStorageStatus.Empty:
                   DataStorage newData = new DataStorage();
                   newData.Password = "--";
                   newData.InstallTime = System.DateTime.Now;
                   newData.UseTime = System.DateTime.Now;
                   // The return value is ignored, so if the write fails the stores stay Empty and
                   // this branch runs again on the next call.
                   WriteDataToStorage(newData);
                   IsRegistered = ApplicationStat.Registered;
               break;
               case DataStorageStatus.Broken:
                   IsRegistered = ApplicationStat.Registered;
               break;
           }
       }

       /// <summary>
       /// Stores a password only when all three copies currently agree; the install and use times
       /// from the read are written back unchanged together with the new password. Returns false
       /// for Empty or Broken stores, otherwise the result of WriteDataToStorage.
       /// </summary>
       public bool EnterPassword(string password)
       {
           DataStorage dataStorage = ReadDataFromStorage();
           if (dataStorage.Status != DataStorageStatus.Ok)
           {
               return false;
           }
           dataStorage.Password = password;
           return WriteDataToStorage(dataStorage);
       }
       //
       // This Encrypt method encrypts the given string. TripleDes algorithm has 
       // been applied in this process. UTF8 Encoding has been used here.
       public static string Encrypt(string toEncrypt, bool useHashing)
       {
           byte[] keyArray;
           // UTF-8 bytes of the input; for example "--1" is 3 bytes, which PKCS7 pads to one
           // 8-byte block that Base64 turns into 12 characters.
           byte[] toEncryptArray = UTF8Encoding.UTF8.GetBytes(toEncrypt);

           AppSettingsReader settingsReader = new AppSettingsReader();
           string key = "ENCRYPTION_KEY_PLACEHOLDER";
           //If hashing use get hashcode regards to your key
           if (useHashing)
           {
               MD5CryptoServiceProvider hashmd5 = new MD5CryptoServiceProvider();
               // MD5 yields 16 bytes, a valid TripleDES key length, so with hashing the key string
               // can have any length.
               keyArray = hashmd5.ComputeHash(UTF8Encoding.UTF8.GetBytes(key));
               //Always release the resources and flush data
               // of the Cryptographic service provide. Best Practice

               hashmd5.Clear();
           }
           else
               keyArray = UTF8Encoding.UTF8.GetBytes(key);

           // Without hashing, the raw key bytes are used and must be 16 or 24 bytes long, or
           // assigning Key throws; Encrypt and Decrypt derive the same key only when both get the
           // same useHashing value.
           TripleDESCryptoServiceProvider tdes = new TripleDESCryptoServiceProvider();
           //set the secret key for the tripleDES algorithm
           tdes.Key = keyArray;
           //mode of operation. there are other 4 modes. 
           //We choose ECB(Electronic code Book)
           tdes.Mode = CipherMode.ECB;
           //padding mode(if any extra byte added)

           tdes.Padding = PaddingMode.PKCS7;

           // TransformFinalBlock encrypts the whole buffer in one call, padding included.
           ICryptoTransform cTransform = tdes.CreateEncryptor();
           //transform the specified region of bytes array to resultArray
           byte[] resultArray =
             cTransform.TransformFinalBlock(toEncryptArray, 0,
             toEncryptArray.Length);
           //Release resources held by TripleDes Encryptor
           tdes.Clear();
           //Return the encrypted data into unreadable string format
           return Convert.ToBase64String(resultArray, 0, resultArray.Length);
       }
       //
       // This Decrypt method decrypts the given string. TripleDes algorithms has 
       // been applied in this process. UTF8 Encoding has been used here.
       //
       public static string Decrypt(string cipherString, bool useHashing)
       {
           byte[] keyArray;
           //get the byte code of the string

           byte[] toEncryptArray = Convert.FromBase64String(cipherString);

           System.Configuration.AppSettingsReader settingsReader =
                                               new AppSettingsReader();

           string key = "ENCRYPTION_KEY_PLACEHOLDER";

           if (useHashing)
           {
               //if hashing was used get the hash code with regards to your key
               MD5CryptoServiceProvider hashmd5 = new MD5CryptoServiceProvider();
               // Same MD5 derivation as in Encrypt, so text that Encrypt produced with useHashing
               // set to true decrypts here.
               keyArray = hashmd5.ComputeHash(UTF8Encoding.UTF8.GetBytes(key));
               //release any resource held by the MD5CryptoServiceProvider

               hashmd5.Clear();
           }
           else
           {
               //if hashing was not implemented get the byte code of the key
               keyArray = UTF8Encoding.UTF8.GetBytes(key);
           }
           TripleDESCryptoServiceProvider tdes = new TripleDESCryptoServiceProvider();
           //set the secret key for the tripleDES algorithm
           tdes.Key = keyArray;
           //mode of operation. there are other 4 modes. 
           //We choose ECB(Electronic code Book)

           tdes.Mode = CipherMode.ECB;
           //padding mode(if any extra byte added)
           tdes.Padding = PaddingMode.PKCS7;

           ICryptoTransform cTransform = tdes.CreateDecryptor();
           // With a wrong key or damaged input the PKCS7 padding check usually fails and throws;
           // the store reads in ReadDataFromStorage catch this.
           byte[] resultArray = cTransform.TransformFinalBlock(
                                toEncryptArray, 0, toEncryptArray.Length);
           //Release resources held by TripleDes Encryptor                
           tdes.Clear();
           //return the Clear decrypted TEXT
           return UTF8Encoding.UTF8.GetString(resultArray);
       }

       bool checkPassword(string pass)
       {
           return true;
       }

       /// <summary>
       /// Counts whole days from installDate to the start of today and returns how many days are
       /// left of a 14-day period, or "Expired".
       /// </summary>
       string dayDifPutPresent(DateTime installDate, DateTime lastUse)
       {
           // Round-tripping through the short date string strips the time of day, so present is
           // today at 00:00.
           string presentDate = System.DateTime.Now.ToShortDateString();
           DateTime present = Convert.ToDateTime(presentDate);
           System.DateTime ISDate = Convert.ToDateTime(installDate);
           TimeSpan span = present.Subtract(ISDate);
           // The int cast truncates toward zero: an install earlier today at 10:00 gives -0.42
           // days, which becomes 0, so the method returns "14".
           int differenceDate = (int)span.TotalDays;
           // A last use dated tomorrow or later gives a count of -1 or less, which leads to
           // "Expired".
           int differenceUse = (int)present.Subtract(lastUse).TotalDays;
           if ((differenceDate >= 0) && (differenceUse >= 0))
           {
               if (differenceDate > 14)
               {
                   return "Expired";
               }
               // Examples: an install 3 days ago returns "11", one 14 days ago returns "0", and
               // one 15 days ago has already returned "Expired" above.
               return Convert.ToString( 14 - differenceDate);
           }
           return "Expired";
       }        
    }

    
}
