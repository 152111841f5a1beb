/*
 * Save-file dialog preset to the "sdf" extension, with a fixed filter and title.
 */
using Soldetix.Raldalor.Framework.Components;

namespace CyroRo {
   internal class SaveSdfFile : SaveFileSpec {
      public SaveSdfFile() {
         InitializeComponent();
      }

      private void InitializeComponent() {
         this.DefaultExt = "sdf";
         this.Filter = "CyroRo data files (*.sdf)|*.sdf";
         this.Title = "Create database as";
      }
   }
}
