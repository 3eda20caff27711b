/*
 * Pairs a Windows Forms button with an assignability flag that starts true.
 */
using System.Windows.Forms;
namespace WLKB232_Configuration.Properties
{
    class kbButton
    {
        Button kb = new Button();
        bool isAssignable = true;
    }
}
