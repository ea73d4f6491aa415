// Stand-in for the measurement application's PCDLRN type library, for running the automation
// code without the application. Not the application: enums that the automation code passes.
namespace PCDLRN
{
    public enum UNITTYPE
    {
        MM,
        INCH
    }

    /// <summary>
    /// The kind of feature a guess makes, in the order of the MEASURED_ codes of OBTYPE.
    /// </summary>
    public enum GUESSTYPE
    {
        GUESS_POINT,
        GUESS_CIRCLE,
        GUESS_SPHERE,
        GUESS_LINE,
        GUESS_CONE,
        GUESS_CYLINDER,
        GUESS_PLANE
    }

    public enum PCDPRINTLOC
    {
        PCDPRINT_FILE,
        PCDPRINT_PRINTER
    }

    public enum ENUM_PCD_ON_OFF
    {
        PCD_OFF,
        PCD_ON
    }

    /// <summary>
    /// Full, Range and Cmmds print to a printer; PrintToFile, PrintRun and PrintHyper to a file.
    /// </summary>
    public enum PCDPRINTFILEMODE
    {
        PCDPRINT_FULL,
        PCDPRINT_RANGE,
        PCDPRINT_CMMDS,
        PCDPRINT_PRINTTOFILE,
        PCDPRINT_PRINTRUN,
        PCDPRINT_PRINTHYPER
    }

    public enum PCDFILEPRINTFORMAT
    {
        PCDFILEPRINT_HTML,
        PCDFILEPRINT_RTF,
        PCDFILEPRINT_TEXT
    }
}
