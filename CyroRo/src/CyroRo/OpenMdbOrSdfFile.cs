using Soldetix.Raldalor.Framework.Components;

namespace CyroRo
{
    /// <summary>
    /// You use this open file specification class when you need the user to specify the db file to open.
    /// </summary>
    class OpenMdbOrSdfFile : OpenFileSpec
    {
        #region Desinger code
        /// <summary>
        /// The file dialog accepts both .mdb and .sdf files and offers sdf as the default
        /// extension.
        /// </summary>
        public OpenMdbOrSdfFile()
        {
            InitializeComponent();
        }

        private void InitializeComponent()
        {
            this.DefaultExt = "sdf";
            this.Filter = "CyroRo data files (*.mdb;*.sdf)|*.mdb;*.sdf";
            this.Title = "Open database";
        }
        #endregion
    }
}
