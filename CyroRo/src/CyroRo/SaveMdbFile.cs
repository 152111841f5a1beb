/*
 * Save-file dialog spec that defaults to the mdb extension and reads its filter and title from
 * resources.
 */
namespace CyroRo
{
  using System.Resources;

  internal class SaveMdbFile : Soldetix.Raldalor.Framework.Components.SaveFileSpec
  {
    public SaveMdbFile() {
      InitializeComponent();
    }
    
    private void InitializeComponent()
    {
      ResourceManager resources = new ResourceManager(typeof(SaveMdbFile));
      this.DefaultExt = "mdb";
      this.Filter = resources.GetString("$this.Filter");
      this.Title = resources.GetString("$this.Title");
    }
  }
  
}
