using System;
using pac8026WNet;
using Windows.UI.Xaml;
using Windows.UI.Xaml.Controls;

namespace i8026W_Basic_Info_Csharp
{
    /// <summary>
    /// Shows the basic info of the i8026W: the library's version and date when the page opens,
    /// and the firmware version of the slot that the user initializes.
    /// </summary>
    public sealed partial class MainPage : Page
    {
        public MainPage()
        {
            this.InitializeComponent();

            LibVersionText.Text = "Library version: 0x" + pac8026W.LibVersion().ToString("X4");
            // LibDate pads the date with '\0's up to 32 characters.
            LibDateText.Text = "Library date: " + pac8026W.LibDate().TrimEnd('\0');
        }

        /// <summary>
        /// Initializes the card in the slot typed in SlotBox and shows its firmware version, or
        /// the error code that Init returned.
        /// </summary>
        private void InitButton_Click(object sender, RoutedEventArgs e)
        {
            Int32 slot;
            if (!Int32.TryParse(SlotBox.Text, out slot))
            {
                ResultText.Text = "The slot must be a number.";
                return;
            }

            Int16 err = pac8026W.Init(slot);
            if (err != 0)
            {
                ResultText.Text = "Init of slot " + slot + " failed, error code " + err;
                return;
            }
            ResultText.Text = "Firmware version: 0x" + pac8026W.FirmwareVersion(slot).ToString("X4");
        }
    }
}
