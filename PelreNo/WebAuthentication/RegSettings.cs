using System;
using System.Collections;
using Microsoft.Win32;
namespace WebAuthentication
{
  /// <summary>
	/// RegSettings gives access to the registry for store and retrieve
	/// data from it. It uses CurrentUser section so you needn't the
	/// permission to write data in LocalMachine section.
	/// </summary>
	public class  RegSettings
  {
    //Handle to work with the registry
    RegistryKey rKey;
    string sRootName;


    /// <summary>
    /// To initialize the work with the registry create a new instance of
    /// RegSettings with the name of the application as parameter. Opens
    /// the specified registry key and creates it if it doesn't exist
    /// </summary>
    /// <param name="Root">Name of the application</param>
    public RegSettings(string Root)
    {
      //the full key name like SOFTWARE\NameOfTheProgram
      sRootName = "Software\\"+Root;
      //Open the key
      rKey = getRegKeyFromCurrentUser("");
      rKey.Close();
    }


    /// <summary>
    /// Property to access the registry values directly. Take the full
    /// path of the subkeys and values.
    /// </summary>
    public object this[string name]
    {
      get{
        try{
          //Position der letzten \ im ganzen Pfad
          int iPos = name.LastIndexOf("\\");
          //get the subkey
          rKey = getRegKeyFromCurrentUser(name);
          //Set the return value
          object value;
          if (iPos!=-1)
            value = rKey.GetValue(name.Substring(iPos+1,name.Length-iPos-1));
          else
            value = rKey.GetValue(name);
          //close the regsitry
          rKey.Close();
          //give back the requested value
          return value;
        } catch (Exception e){
          System.Console.WriteLine(e.ToString());
          return null;
        }
      }
      set{
        try{
          //Position der letzten \ im ganzen Pfad
          int iPos = name.LastIndexOf("\\");
          //get the subkey
          rKey = getRegKeyFromCurrentUser(name);
          if (iPos!=-1)
            rKey.SetValue(name.Substring(iPos+1,name.Length-iPos-1),value);
          else
            rKey.SetValue(name,value);
          //close the registry
          rKey.Close();
        } catch (Exception e) {
          System.Console.WriteLine(e.ToString());
          //Could not save the value
          throw;
        }
      }
    }

    /// <summary>
    /// This method return the requested registry key from CurrentUser
    /// section.
    /// </summary>
    /// <param name="name">complete path of the needed key</param>
    /// <returns>Returns the registry key or null on error</returns>
    private RegistryKey getRegKeyFromCurrentUser(string name)
    {
      try{
        //Position last \ in full pass
        int iPos = name.LastIndexOf("\\");
        if (iPos!=-1)
          //cut the last path from name
          name = name.Substring(0,iPos);
        else
          name = "";
        //open the specified key
        RegistryKey rk = Registry.CurrentUser.OpenSubKey(sRootName+"\\"+name, true);
        if (rk == null){
          //create the specified key if not exists
          rk = Registry.CurrentUser.CreateSubKey(sRootName+"\\"+name);
        }
        return rk;
      } catch (Exception e) {
        System.Console.WriteLine(e.ToString());
        return null;
      }
	  }

    /// <summary>
    /// This method return the requested registry key from ClassesRoot
    /// section.
    /// </summary>
    /// <param name="name">complete path of the needed key</param>
    /// <returns>Returns the registry key or null on error</returns>
    private RegistryKey getRegKeyFromClassesRoot(string name)
    {
      try{
        //Position last \ in full pass
        int iPos = name.LastIndexOf("\\");
        if (iPos!=-1)
          //cut the last path from name
          name = name.Substring(0,iPos);
        else
          name = "";
        //open the specified key
        RegistryKey rk = Registry.ClassesRoot.OpenSubKey(sRootName+"\\"+name, true);
        if (rk == null){
          //create the specified key if not exists
          rk = Registry.ClassesRoot.CreateSubKey(sRootName+"\\"+name);
        }
        return rk;
      } catch (Exception e) {
        System.Console.WriteLine(e.ToString());
        return null;
      }
	  }


    /// <summary>
    /// for the programm to save the arraylist of the last used files
    /// </summary>
    public ArrayList RecentFiles
    {
      get{
        try{
          ArrayList arFiles = new ArrayList();
          rKey = getRegKeyFromCurrentUser("Recent Files\\a");
          int i=0;
          string sFile;
          while ((sFile=(string)rKey.GetValue("file"+i))!=null){
            arFiles.Add(sFile);
            i++;
          }
          rKey.Close();
          return arFiles;
        } catch (Exception fl) {
          System.Console.WriteLine(fl.ToString());
          return null; //there wasn't any file used yet
        }
      }
      set{
        try{
          rKey = getRegKeyFromCurrentUser("");
          //remove all files from the key
          rKey.DeleteSubKeyTree("Recent Files", false);
          rKey.Close();
          //rebuilt the key
          rKey = getRegKeyFromCurrentUser("Recent Files\\a");
          int i = 0;
          foreach(String s in value){
            rKey.SetValue("file"+i.ToString(), s);
            i++;
          }
          rKey.Close();
        }catch(Exception e){
          System.Console.WriteLine(e.ToString());
          throw;
        }
      }
    }

    /// <summary>
    /// At uninstallation delete all
    /// </summary>
    public void Delete()
    {
      try{
        rKey = Registry.CurrentUser;
        rKey.DeleteSubKeyTree(sRootName);
        rKey.Close();
      } catch (Exception e) {
        System.Console.WriteLine(e.ToString());
      }

    }

    /// <summary>
    /// performed when installing to save the application to open the file
    /// Should be in the administrator mode
    /// Parameter: extention 	= the file extention without dots
    ///                      	= "reg"
    /// FileType 		= description of the program file to open
    /// 					= "Registration file"
    /// Applicationpath		= complete path
    /// </summary>
    public void SaveOpenWith(string extention, string FileType, string ApplicationPath)
    {
      try{
        rKey = Registry.ClassesRoot.CreateSubKey("."+extention);
        rKey.SetValue("", FileType);
        rKey.Close();
        rKey = Registry.ClassesRoot.CreateSubKey(FileType+"\\Shell\\open\\command");
        rKey.SetValue("", "\""+ApplicationPath+"\" \"%1\"");
        rKey.Close();
      } catch(Exception e){
        System.Console.WriteLine(e.ToString());
      }
    }
  }
}
