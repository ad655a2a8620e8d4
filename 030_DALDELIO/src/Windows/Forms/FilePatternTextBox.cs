/*
 * Filename text box whose constructor sets a pattern-specific tooltip key.
 */
namespace DALDELIO.Windows.Forms {
    public class FilePatternTextBox : FilenameTextBox {
        public FilePatternTextBox() {
            Tooltip = "0_LR.Windows.Forms.FilePatternTextBox.Tooltip";
        }
    }
}
