// Stand-in for the CSSN ScanShell SDK's ActiveX wrapper namespace AxNETSCANWEXLib: the add-in only
// imports the namespace, so it holds one plain control (no ActiveX hosting).
namespace AxNETSCANWEXLib
{
    public class AxSLibEx : System.Windows.Forms.Control
    {
    }
}
