/*
 * Static strings and numbers shared by FormLicense and ProductLicense: product keys, license file
 * names and default file lines, the delimiters and formats of a product's data line, the trial
 * length and the display names. The private constructor prevents instances, so every member is
 * reached through the class name.
 */
namespace Common.License
{
    using System.Windows.Forms;

    /// <summary>
    /// Summary description for LicenseConstants.
    /// </summary>
    public class LicenseConstants
    {
        private LicenseConstants()
        {
        }

        #region Constants

        public static string CRYTPO_KEY = "<CRYPTO_KEY>";

        /// <summary>
        /// FormLicense compares the entered key with these, and ProductLicense compares them with
        /// the key stored in a product's data line.
        /// </summary>
        public static string JEUDETAQUIN_LICENCE_KEY = "<JEUDETAQUIN_LICENSE_KEY>";
        public static string SHAPES_LICENCE_KEY = "<SHAPES_LICENSE_KEY>";

        /// <summary>
        /// Key written into a data line when the file is created or its dates are reset;
        /// LicenseExists reports a license only when the stored key equals the product key.
        /// </summary>
        public static string DUMMY_LICENSE_KEY = "Silly!";

        /// <summary>
        /// Default text of the ten file lines, which CreateFNameLicense writes in this order. At
        /// the position equal to the product's EnumProductLine value, a formatted data line is
        /// written instead.
        /// </summary>
        public static string LIC_FILE_LINE_1 = "Creation Date: ";
        public static string LIC_FILE_LINE_2 = "This is the first line in the license file.";
        public static string LIC_FILE_LINE_3 = "Line reserved for some other data.";
        public static string LIC_FILE_LINE_4 = "Another line reserved for some other data.";
        public static string LIC_FILE_LINE_5 = "This line is reserved for current Jeu de Taquin's license key.";
        public static string LIC_FILE_LINE_6 = "From this line below, the other products key will appear.";
        public static string LIC_FILE_LINE_7 = "Product encrypted key # ...";
        public static string LIC_FILE_LINE_8 = "Line 8 reserved for another key license.";
        public static string LIC_FILE_LINE_9 = "Today's April, 7th, 2004; I worked on the license key!";
        public static string LIC_FILE_LINE_10 = "Last line in the license key file.";

        /// <summary>
        /// Bare file names, which ProductLicense.GetLicenseFName places in the system directory.
        /// </summary>
        public static string STR_JEUDETAQUIN_LIC_FILE_NAME  = "jtsysa25.nsl";
        public static string STR_SHAPES_LIC_FILE_NAME       = "shsysa25.nsl";

        /// <summary>
        /// It can be anything, as long as it stays always the same here and
        /// in the .nsl file.
        /// </summary>
        public static string STR_DELIMITER = "@";
        public static string STR_DELIM_DATE = "/";
        public static string STR_DELIM_DATETIME = " ";
        public static string STR_DELIM_TIME = ":";

        /// <summary>
        /// Data line made of init date, last-modified date, elapsed trial days and key, each
        /// followed by the delimiter. The trailing delimiter makes Split return five parts, the
        /// last empty, which passes the NUM_PARAMS check.
        /// </summary>
        public static string STR_LINE_FORMAT = "{0}" + STR_DELIMITER
            + "{1}" + STR_DELIMITER + "{2}" + STR_DELIMITER + "{3}" + STR_DELIMITER;
        /// <summary>
        /// Builds month/day/year hour:minute:second from unpadded integers. GetParsedTime splits on
        /// these same delimiters, so changing one of them requires matching parsing.
        /// </summary>
        public static string STR_DATETIME_FORMAT = "{0}" + STR_DELIM_DATE + "{1}" 
            + STR_DELIM_DATE + "{2}" + STR_DELIM_DATETIME +	"{3}" + 
            STR_DELIM_TIME + "{4}" + STR_DELIM_TIME	+ "{5}";

        public static int NUM_PARAMS = 4;
        /// <summary>
        /// Length of the trial; IsValidLicensePeriod reports expiry once the elapsed days reach
        /// this number.
        /// </summary>
        public static int TRIAL_NUMBER_OF_DAYS = 30;

        public static string URL_LICENSE_PAGE = "http://www.vendor-site.example/License.htm";
        public static string TORTAVIO_JEUDETAQUIN = "Tortavio Jeu de Taquin";
        public static string JEUDETAQUIN_SRC_NAME = "Jeu de Taquin";

        public static string TORTAVIO_SHAPES = "Tortavio Shapes";
        public static string SHAPES_SRC_NAME = "Shapes";


        #endregion


        #region Enums

        public enum EnumLicenseExistence : int
        {
            eleNoFile = 0,
            eleTrial = 1,
            eleTrialExpired = 2,
            eleLicensed = 3
        }

        /// <summary>
        /// The values 5 and 6 are also the 1-based numbers of each product's data line in its file,
        /// so changing them moves the line that is read and written.
        /// </summary>
        public enum EnumProductLine : int
        {
            eplJeuDeTaquin = 5,
            eplShapes = 6
        }

        #endregion
    }
}
