/*
 * Collects the file-system, path, zip and XML helpers used around a conversion. Template project
 * archives are resolved by CPU model from a configuration folder under the roaming
 * application-data directory, which is created on demand. Working files go to two temp directories
 * whose paths are instance state and can be overridden. CreateTempDirectory leaves an empty
 * directory, which suits UnzipDirectory, and ZipDirectory removes an existing target archive
 * before packing. Caught failures are logged through LogManager and rethrown as
 * SOCConveterException with the inner message appended.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using System.IO.Compression;
using System.Xml;
using SOCUtility;
using SOCUtility.Constants;

namespace SOCConverterCore
{
    public class ConverterServiceUtility
    {
        #region Attributes And Properties

        /// <summary>
        /// Working directory for the target project, overridable through ApplicationTempPath;
        /// GetM580XEFFilePath looks for the fixed file unitpro.xef directly inside it.
        /// </summary>
        private string _applicationTempPath = Constants.FBM580AppDataPath + @"\temp";
        /// <summary>
        /// Stored and exposed through ConfigurationM580BaseAppDirectoryPath, but the template
        /// lookups in this class use ConfigurationM580BaseAppDataPath instead.
        /// </summary>
        private string _configurationM580BaseAppDirectoryPath = AppDomain.CurrentDomain.BaseDirectory + @"\Configuration\V2.10";
        private string _logFileName = @"conversion.log";
        /// <summary>
        /// Template archive file names, one per supported CPU model; the two lookup methods below
        /// join them to the configuration folder.
        /// </summary>
        private string _m580Base1020Path = @"m580_1020.zef";
        private string _m580Base2020Path = @"m580_2020.zef";
        private string _m580Base2040Path = @"m580_2040.zef";
        private string _m580Base3020Path = @"m580_3020.zef";
        private string _m580Base3040Path = @"m580_3040.zef";
        private string _m580Base4020Path = @"m580_4020.zef";
        private string _m580Base4040Path = @"m580_4040.zef";
        private string _m580Base6040Path = @"m580_6040.zef";
        public string _m340Base1000Path = @"m340_1000.zef";
        public string _m340Base2000Path = @"m340_2000.zef";
        public string _m340Base2010Path = @"m340_2010.zef";

        public string _m340Base20102Path = @"m340_20102.zef";

        public string _m340Base2020Path = @"m340_2020.zef";
        public string _m340Base2030Path = @"m340_2030.zef";

        public string _m340Base20302Path = @"m340_20302.zef";
        /// <summary>
        /// Working directory for the source application, cleared or removed by the
        /// OriginalApplication temp methods.
        /// </summary>
        private string _premiumTempPath = Constants.FBM580AppDataPath + @"\SourceTemp";

        [ExcludeFromCodeCoverage]
        public string DefaultM580ProjectName { get; } = @"m580_6040";

        public string DefaultM340ProjectName { get; } = @"m340_BmxP342000";
        #endregion

        #region Public Method
        /// <summary>
        /// Copies with overwrite and returns the destination path. The existence check throws
        /// inside the try, so it is caught and wrapped again; a missing source yields the message
        /// CopyFile: Copy() failed (CopyFile: sSrcFilePath does not exist).
        /// </summary>
        public string CopyFile(string sSrcFilePath, string sDestFilePath)
        {
            try
            {
                if (!File.Exists(sSrcFilePath))
                {
                    throw new SOCUtility.SOCConveterException(@"CopyFile: sSrcFilePath does not exist");
                }
                
                File.Copy(sSrcFilePath, sDestFilePath, true);
                return sDestFilePath;
            }
            catch (Exception ex)
            {
                LogManager.WriteErrorLog("ConverterServiceUtility", "CopyFile", ex);
                throw new SOCUtility.SOCConveterException(@"CopyFile: Copy() failed (" + ex.Message + @")");
            }
        }
        
        [ExcludeFromCodeCoverage]
        public string GetTargetCPUDefaultApplicationPath(TargetCPU targetCPU, EnumConstants.SupportedLegacyProjectTypes selectedProjectType)
        {
            // Starts from the application-data configuration folder, which the property getter
            // also creates if it is missing.
            string sAppPath = ConfigurationM580BaseAppDataPath;
            
            // Both conversions to the M340 family return before the switch, so their CPU codes are
            // resolved by the second table; any other project type must pass one of the eight BME
            // codes.
            if (selectedProjectType == EnumConstants.SupportedLegacyProjectTypes.PremiumToM340Unity||selectedProjectType== EnumConstants.SupportedLegacyProjectTypes.QuantumToM340Unity)
            {
                return GetTargetFilePathForM340Family(targetCPU);
            }

            // Example: BMEP584020 gives the configuration folder followed by \m580_4020.zef; the
            // archive itself is not checked for existence.
            switch (targetCPU)
            {
                case TargetCPU.BMEP586040:
                    sAppPath += @"\" + _m580Base6040Path;
                    break;
                case TargetCPU.BMEP584040:
                    sAppPath += @"\" + _m580Base4040Path;
                    break;
                case TargetCPU.BMEP583040:
                    sAppPath += @"\" + _m580Base3040Path;
                    break;
                case TargetCPU.BMEP582040:
                    sAppPath += @"\" + _m580Base2040Path;
                    break;
                case TargetCPU.BMEP584020:
                    sAppPath += @"\" + _m580Base4020Path;
                    break;
                case TargetCPU.BMEP583020:
                    sAppPath += @"\" + _m580Base3020Path;
                    break;
                case TargetCPU.BMEP582020:
                    sAppPath += @"\" + _m580Base2020Path;
                    break;
                case TargetCPU.BMEP581020:
                    sAppPath += @"\" + _m580Base1020Path;
                    break;
                default:
                    throw new SOCUtility.SOCConveterException(@"GetTargetCPUDefaultApplicationPath: cannot get CPU path");
            }

            return sAppPath;
        }

        [ExcludeFromCodeCoverage]
        private string GetTargetFilePathForM340Family(TargetCPU targetCPU)
        {
            string filePath;
            // Uses the same configuration folder as the other family; any CPU outside these seven
            // codes throws.
            string dataPath = ConfigurationM580BaseAppDataPath;

            switch (targetCPU)
            {
                case TargetCPU.BMXP341000:
                    filePath = dataPath + @"\" + _m340Base1000Path;
                    break;
                case TargetCPU.BMXP342000:
                    filePath = dataPath + @"\" + _m340Base2000Path;
                    break;
                case TargetCPU.BMXP342010:
                    filePath = dataPath + @"\" + _m340Base2010Path;
                    break;
                case TargetCPU.BMXP3420102:
                    filePath = dataPath + @"\" + _m340Base20102Path;
                    break;
                case TargetCPU.BMXP342020:
                    filePath = dataPath + @"\" + _m340Base2020Path;
                    break;
                case TargetCPU.BMXP342030:
                    filePath = dataPath + @"\" + _m340Base2030Path;
                    break;
                case TargetCPU.BMXP3420302:
                    filePath = dataPath + @"\" + _m340Base20302Path;
                    break;

                default:
                    throw new SOCUtility.SOCConveterException(@"GetTargetFilePathForM340Family: cannot get CPU path");
            }

            return filePath;
        }

        [ExcludeFromCodeCoverage]
        public string GetTargetCPUString(TargetCPU targetCPU)
        {
            // Maps only the eight BME codes to display text; M340 codes reach the default branch
            // and throw.
            switch (targetCPU)
            {
                case TargetCPU.BMEP586040:
                    return @"BME P58 6040";
                case TargetCPU.BMEP584040:
                    return @"BME P58 4040";
                case TargetCPU.BMEP583040:
                    return @"BME P58 3040";
                case TargetCPU.BMEP582040:
                    return @"BME P58 2040";
                case TargetCPU.BMEP584020:
                    return @"BME P58 4020";
                case TargetCPU.BMEP583020:
                    return @"BME P58 3020";
                case TargetCPU.BMEP582020:
                    return @"BME P58 2020";
                case TargetCPU.BMEP581020:
                    return @"BME P58 1020";
                default:
                    throw new SOCUtility.SOCConveterException(@"GetTargetCPUString: cannot get CPU path");
            }
        }

        [ExcludeFromCodeCoverage]
        public void SetAttribute(XmlNode xmlNode, string sAttribute, string sValue)
        {
            // Only attributes that already exist are changed; a missing attribute is not added,
            // and a null node or attribute collection is ignored without error.
            if ((xmlNode != null) && (xmlNode.Attributes != null))
            {
                foreach (XmlAttribute xmlAttribute in xmlNode.Attributes)
                {
                    if (xmlAttribute.Name == sAttribute)
                    {
                        xmlAttribute.Value = sValue;
                    }
                }
            }
        }

        [ExcludeFromCodeCoverage]
        public string TryToGetAttribute(XmlNode xmlNode, string sAttribute)
        {
            // Returns the first attribute whose name matches exactly and case-sensitively; a null
            // node, no attributes or no match all give an empty string.
            if ((xmlNode != null) && (xmlNode.Attributes != null))
            {
                foreach (XmlAttribute xmlAttribute in xmlNode.Attributes)
                {
                    if (xmlAttribute.Name == sAttribute)
                    {
                        return xmlAttribute.Value;
                    }
                }
            }

            return (string.Empty);
        }

        [ExcludeFromCodeCoverage]
        public string CreateM580TempDirectory()
        {
            return CreateTempDirectory(_applicationTempPath);
        }

        [ExcludeFromCodeCoverage]
        public string CreateOriginalApplicationTempDirectory()
        {
            return CreateTempDirectory(_premiumTempPath);
        }

        public string CreateTempDirectory(string sTempDirectoryPath)
        {
            // Returns the path with the directory existing and empty. A new directory is created,
            // with its errors wrapped; an existing one is kept but loses every file and
            // subdirectory.
            if (!Directory.Exists(sTempDirectoryPath))
            {
                try
                {
                    Directory.CreateDirectory(sTempDirectoryPath);
                }
                catch (Exception ex)
                {
                    LogManager.WriteErrorLog("ConverterServiceUtility", "CreateTempDirectory", ex);
                    throw new SOCUtility.SOCConveterException(@"CreateTempDirectory: CreateDirectory() failed (" + ex.Message + @")");
                }
            }
            else
            {
                //need to delete all content since it's not our responsability to delete file if we didn't create the directory
                var  directory = new DirectoryInfo(sTempDirectoryPath);
                // Errors while deleting contents, such as a locked file, are not caught here; they
                // reach the caller unwrapped, possibly after some entries are already gone.
                foreach (FileInfo file in directory.GetFiles())
                {
                    file.Delete();
                }

                foreach (DirectoryInfo subDirectory in directory.GetDirectories())
                {
                    subDirectory.Delete(true);
                }
            }

            return sTempDirectoryPath;
        }
        
        [ExcludeFromCodeCoverage]
        public void DeleteM580TempDirectory()
        {
            DeleteTempDirectory(_applicationTempPath);
        }

        [ExcludeFromCodeCoverage]
        public void DeleteOriginalApplicationTempDirectory()
        {
            if (_premiumTempPath != String.Empty)
            {
                DeleteTempDirectory(_premiumTempPath);
            }
        }

        public void DeleteTempDirectory(string sTempDirectoryPath)
        {
            // A path that does not exist is a no-op; otherwise the whole tree is removed
            // recursively, and failures are wrapped.
            if (Directory.Exists(sTempDirectoryPath))
            {
                try
                {
                    Directory.Delete(sTempDirectoryPath, true);
                }
                catch (Exception ex)
                {
                    LogManager.WriteErrorLog("ConverterServiceUtility", "DeleteTempDirectory", ex);
                    throw new SOCUtility.SOCConveterException(@"DeleteTempDirectory: Delete() failed (" + ex.Message + @")");
                }
            }
        }

        public string GetDirectoryPathFromFile(string filePath)
        {
            // Null and empty paths are rejected before FileInfo is built; invalid characters or
            // formats raise inside the constructor and are wrapped.
            if (string.IsNullOrEmpty(filePath))
            {
                throw new SOCUtility.SOCConveterException(@"GetDirectoryPathFromFile: path is empty");
            }

            FileInfo fileInfo = null;
            try
            {
                fileInfo = new FileInfo(filePath);
            }
            catch (Exception ex)
            {
                LogManager.WriteErrorLog("ConverterServiceUtility", "GetDirectoryPathFromFile", ex);
                throw new SOCUtility.SOCConveterException(@"GetDirectoryPathFromFile: get FileInfo from path failed (" + ex.Message + @")");
            }
            
            // Example: C:\work\app.zef gives C:\work; the file itself does not have to exist.
            return fileInfo.DirectoryName;
        }

        [ExcludeFromCodeCoverage]
        public string GetM580XEFFilePath()
        {
            // The file is checked on each call, so this fails until the packed target exists in
            // the application temp directory.
            if (!File.Exists(_applicationTempPath + @"\unitpro.xef"))
            {
                throw new SOCUtility.SOCConveterException(@"GetM580XEFFilePath failed");
            }
            
            return _applicationTempPath + @"\unitpro.xef";
        }

        [ExcludeFromCodeCoverage]
        public bool IsAZEFFile(string sFile)
        {
            var file = new FileInfo(sFile);

            // Only the extension is compared, case-insensitively, so a.ZEF is accepted and
            // a.zef.bak is not; the file need not exist.
            return file.Extension.Equals(@".zef", StringComparison.OrdinalIgnoreCase);
        }

        public string UnzipDirectory(string sTargetDirectoryPath, string sSourceZipFilePath)
        {
            try
            {
                // ExtractToDirectory fails when an extracted file would overwrite an existing one,
                // so the target should be emptied first, for example with CreateTempDirectory.
                ZipFile.ExtractToDirectory(sSourceZipFilePath, sTargetDirectoryPath);
                return sTargetDirectoryPath;
            }
            catch (Exception ex)
            {
                LogManager.WriteErrorLog("ConverterServiceUtility", "UnzipDirectory", ex);
                throw new SOCUtility.SOCConveterException(@"UnzipDirectory: ExtractZip() failed (" + ex.Message + @")");
            }
        }

        public string ZipDirectory(string sSourceDirectoryPath, string sTargetZipFilePath)
        {
            try
            {
                // CreateFromDirectory refuses an existing target file, so an old archive is
                // deleted first; the archive then holds the directory's contents, not the
                // directory itself.
                if (File.Exists(sTargetZipFilePath))
                {
                    File.Delete(sTargetZipFilePath);
                }
                
                ZipFile.CreateFromDirectory(sSourceDirectoryPath, sTargetZipFilePath);
                return sTargetZipFilePath;
            }
            catch (Exception ex)
            {
                LogManager.WriteErrorLog("ConverterServiceUtility", "ZipDirectory", ex);
                throw new SOCUtility.SOCConveterException(@"ZipDirectory: CreateZip() failed (" + ex.Message + @")");
            }
        }

        [ExcludeFromCodeCoverage]
        public string ApplicationTempPath
        {
            get { return _applicationTempPath; }
            set { _applicationTempPath = value; }
        }

        [ExcludeFromCodeCoverage]
        public string ConfigurationM580BaseAppDirectoryPath
        {
            get
            {
                return _configurationM580BaseAppDirectoryPath;
            }
            set
            {
                _configurationM580BaseAppDirectoryPath = value;
            }
        }   

        [ExcludeFromCodeCoverage]
        public string ConfigurationM580BaseAppDataPath
        {
            get
            {
                // Each read rebuilds this path under the roaming application-data folder and
                // creates the directory if it is missing, so reading the property has a
                // file-system side effect.
                string dataPath = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData) + @"\JaldeMex\Target Converter\Configuration\V2.10";
                if (!Directory.Exists(dataPath))
                {
                    Directory.CreateDirectory(dataPath);
                }

                return dataPath;
            }
        }
       
        [ExcludeFromCodeCoverage]
        public string PremiumTempPath
        {
            get { return _premiumTempPath; }
            set { _premiumTempPath = value; }
        }

        #endregion
    }
}
