/*
 * Locates a per-year configuration file under the local application data folder, seeds it from an
 * older file when it is missing, and loads it into one shared ZENBELIOConfig. The constructor
 * builds the path from the active year and creates the folder. On first run it copies settings
 * from last year's file, or else from a product-level file, then saves and reloads. Load and Save
 * each use a fresh InfFile, so Save writes only the keys the config objects set.
 */
using Commons;
using ZENBELIO.Core.Managers;
using System.IO;
using System;

namespace ZENBELIO.Core.Config
{
  public interface IGEFConfigManager
  {
    ZENBELIOConfig Config { get; }

    void Load();

    void Save();
  }

  public class ZENBELIOConfigManager : IGEFConfigManager
  {
    private const String CONFIG_FILE_NAME = "Config.inf";
    private readonly ZENBELIOConfig config;
    private string strFilename;

    public ZENBELIOConfig Config
    {
      get { return config; }
    }

    private string strAppData
    {
      get { return Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), System.Windows.Forms.Application.CompanyName); }
    }

    public ZENBELIOConfigManager(IActiveYearProvider activeYearProvider)
    {
      // Example: product "ZENBELIO" with year "2024" gives the folder "<LocalAppData>\<Company>\ZENBELIO
      // 2024".
      strFilename = Path.Combine(strAppData, System.Windows.Forms.Application.ProductName + " " + activeYearProvider.Year);

      if (!Directory.Exists(strFilename))
      {
        Directory.CreateDirectory(strFilename);
      }

      strFilename = Path.Combine(strFilename, CONFIG_FILE_NAME);
      config = new ZENBELIOConfig();

      //Si le fichier n'existe pas
      if (!File.Exists(strFilename))
      {
        // Voir si le fichier est dans dossier de l'année précédente
        string strPath = Path.Combine(strAppData, System.Windows.Forms.Application.ProductName + " " + activeYearProvider.LastYear, CONFIG_FILE_NAME);
        // Last year's file takes precedence over the older product-folder file; if neither exists,
        // the constructor defaults are saved.
        if (File.Exists(strPath))
        {
          InfFile inf = new InfFile();
          inf.Read(strPath);
          config.Load(inf);
        }
        else
        {
          // Je regarde pour un ancien fichier de config
          string strOldPath = Path.Combine(strAppData, System.Windows.Forms.Application.ProductName + "\\" + CONFIG_FILE_NAME);
          if (File.Exists(strOldPath))
          {
            InfFile inf = new InfFile();
            inf.Read(strOldPath);
            config.Load(inf);
          }
        }

        // Writing first guarantees the file exists for the Load call that follows, whichever
        // source seeded it.
        Save();

      }
      Load();
    }

    public void Load()
    {
      InfFile inf = new InfFile();

      inf.Read(strFilename);

      config.Load(inf);
    }

    public void Save()
    {
      InfFile inf = new InfFile();
      config.Save(inf);
      inf.Write(strFilename);
    }
  }
}
