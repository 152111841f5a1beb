/*
 * Pairs a record id with its display text; ToString returns that text so list controls show it.
 */
using Soldetix.Raldalor.Types;

namespace CyroRo.App.Views
{
	internal class DvComboRecordItem
	{
		//Boiler plate code.......................................................
		internal RaldalorInt RecordId { get; set; }
		
		internal string DisplayValue { get; set; }
		
		public override string ToString()
		{
			return DisplayValue;
		}
	}
}	
