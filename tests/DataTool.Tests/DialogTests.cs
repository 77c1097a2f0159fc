/*
 * Opens the main window and drives three dialogs from it: Configure Checks, Load Saves and the
 * encoding prompt. For a modal dialog, Env.AnswerDialog is given the steps to take inside it
 * before the button that opens it is clicked. The first test changes Config\ErrorConfig.json and
 * writes the earlier text back in a finally block. The second runs a job in one window and then
 * restores its settings in a second window through the saves.
 */
using System.IO;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using ListwarePlus;
using ListwarePlus.Checks;
using ListwarePlus.Windows;
using Xunit;

namespace DataTool.Tests
{
    /// <summary>Configure Checks, Load Saves and the encoding prompt, opened from the main window.</summary>
    public class DialogTests
    {
        [Fact]
        public void ConfigureChecks_SaveKeepsTheChoiceInTheConfigFile()
        {
            using (MainForm form = Env.Window())
            {
                // Keeps the file text so the finally block can restore it. Without that, Missing
                // Record ID would stay unchecked for every later test that loads the config.
                string original = File.ReadAllText(@"Config\ErrorConfig.json");
                try
                {
                    Env.AnswerDialog<SanityChecksConfigureForm>(dialog =>
                    {
                        CheckedListBox list = Env.Get<CheckedListBox>(dialog, "SuspiciousCheckListBox");
                        list.SetItemChecked(list.Items.IndexOf("Missing Record ID"), false);
                        Env.Get<Button>(dialog, "saveButton").PerformClick();
                    });
                    Env.Get<Button>(form, "configureChecksButton").PerformClick();

                    // Only the unchecked item changes; Duplicate Record ID keeps its status on the
                    // shared MainForm.check.
                    Assert.False(MainForm.check.GetStatus("Missing Record ID"));
                    Assert.True(MainForm.check.GetStatus("Duplicate Record ID"));
                    // A separate SanityCheck loaded from the file shows that the choice reached
                    // ErrorConfig.json and is not held only in memory.
                    SanityCheck reloaded = new SanityCheck();
                    reloaded.LoadErrorConfig();
                    Assert.False(reloaded.GetStatus("Missing Record ID"));
                }
                finally
                {
                    File.WriteAllText(@"Config\ErrorConfig.json", original);
                }
            }
        }

        [Fact]
        public void LoadSaves_AppliesTheSavesARunWrote()
        {
            string input = Env.TempFile("mail.csv", "RecordID,Email,Note\r\n1,ann@example.com,x\r\n");
            using (MainForm form = Env.Window())
            {
                Env.Set(form, input, "GlobalEmail");
                // Each setting here is changed from its default value so that reading it back
                // after Load Saves shows that the saved value was applied.
                Env.Get<NumericUpDown>(form, "threadsNumericUpDown").Value = 4;
                Env.Get<TextBox>(form, "optionsTextBox").Text = "CorrectionMode:OFF";
                // After the second output column is unchecked, Email is expected to be the only
                // checked output column, as the assertion after reload shows.
                Env.Get<CheckedListBox>(form, "outputColumnsCheckedListBox").SetItemChecked(1, false);
                MainForm.check.SetStatus("MD Field Found", false);
                Assert.Contains("Done: 1 records", Env.Click(form, "runButton"));
            }
            // A second window is opened; the values asserted below are restored through the Load
            // Saves dialog.
            using (MainForm form = Env.Window())
            {
                Env.Get<Button>(form, "loadSavesButton").PerformClick();
                Form saves = Application.OpenForms.OfType<LoadConfigWindow>().Single();
                // For "service" and then "file", picks the first saved entry and presses its apply
                // button. The names build serviceComboBox with applyServiceButton, and
                // fileComboBox with applyFileButton.
                foreach (string name in new[] { "service", "file" })
                {
                    ComboBox saved = Env.Get<ComboBox>(saves, name + "ComboBox");
                    saved.Text = (string)saved.Items[0];
                    Env.Get<Button>(saves, "apply" + char.ToUpper(name[0]) + name.Substring(1) + "Button").PerformClick();
                }
                saves.Close();

                Assert.Equal("GlobalEmail", Env.Get<ComboBox>(form, "serviceComboBox").SelectedItem);
                Assert.Equal(4, Env.Get<NumericUpDown>(form, "threadsNumericUpDown").Value);
                Assert.Equal("CorrectionMode:OFF", Env.Get<TextBox>(form, "optionsTextBox").Text.Trim());
                Assert.Equal(new[] { "Email" }, Env.Get<CheckedListBox>(form, "outputColumnsCheckedListBox").CheckedItems.Cast<string>());
                Assert.False(MainForm.check.GetStatus("MD Field Found"));
                Assert.Equal(input, Env.Get<TextBox>(form, "inputFileTextBox").Text);
                CheckedListBox inputs = Env.Get<CheckedListBox>(form, "inputColumnsCheckedListBox");
                Assert.Equal(new[] { "RecordID", "Email", "Note" }, inputs.Items.Cast<string>());
                Assert.Equal(new[] { "Email" }, inputs.CheckedItems.Cast<string>());
            }
        }

        [Fact]
        public void CheckFile_PromptsForAnUndetectedEncodingAndUsesIt()
        {
            string input = Env.TempFile("odd.csv", "");
            // Overwrites the empty file made by TempFile with raw bytes: an ASCII header and row
            // followed by non-ASCII bytes.
            File.WriteAllBytes(input, Encoding.ASCII.GetBytes("RecordID,Name\r\n1,A").Concat(new byte[] { 0x81, 0x8D, 0x8F, 0x90, 0x9D, 13, 10 }).ToArray());
            using (MainForm form = Env.Window())
            {
                Env.Set(form, input, "Personator");
                // The answer, code page 1252, is queued before Check File is clicked. The status
                // must still report Encoding Problem, and the chosen page must then be stored on
                // MainForm.check and returned by GetFileEncoding.
                Env.AnswerDialog<SetEncodingForm>(dialog =>
                {
                    Env.Get<TextBox>(dialog, "codePageTextBox").Text = "1252";
                    Env.Get<Button>(dialog, "okButton").PerformClick();
                });
                Assert.Contains("Encoding Problem", Env.Click(form, "checkFileButton"));
                Assert.Equal(1252, MainForm.check.userChosenCodePage);
                Assert.Equal(1252, MainForm.check.GetFileEncoding().CodePage);
            }
        }
    }
}
