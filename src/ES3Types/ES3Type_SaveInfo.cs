/*
 * Writes SaveInfo's currency, unlockedItems, selectedBall and noAds under their names for Easy
 * Save 3, and reads them back by matching each stored name, either into an existing object or into
 * a newly built one.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using System.Collections.Generic;

namespace ES3Types
{
	[ES3PropertiesAttribute("currency","unlockedItems","selectedBall","noAds")]
	public class ES3Type_SaveInfo : ES3ObjectType
	{
		/// <summary>
		/// Set by the constructor, so it stays null until this type has been constructed once.
		/// </summary>
		public static ES3Type Instance = null;

		public ES3Type_SaveInfo() : base(typeof(SaveInfo)){ Instance = this; }

		
		protected override void WriteObject(object obj, ES3Writer writer)
		{
            var instance = (SaveInfo)obj;
			
            writer.WriteProperty("currency", instance.currency, ES3Type_int.Instance);
            // unlockedItems goes through the private-field path, and is restored the same way with
            // SetPrivateField.
            writer.WritePrivateField("unlockedItems", instance);
            writer.WriteProperty("selectedBall", instance.selectedBall, ES3Type_int.Instance);
            writer.WriteProperty("noAds", instance.noAds, ES3Type_bool.Instance);
		}

		protected override void ReadObject<T>(ES3Reader reader, object obj)
		{
            var instance = (SaveInfo)obj;
            // Names are handled in stored order, and a field whose name is absent keeps its
            // current value.
            foreach(string propertyName in reader.Properties)
            {
                switch(propertyName)
                {
                    
                    case "currency":
                        instance.currency = reader.Read<System.Int32>(ES3Type_int.Instance);
                        break;
                    case "unlockedItems":
                    reader.SetPrivateField("unlockedItems", reader.Read<List<int>>(), instance);
                        break;
                    case "selectedBall":
                        instance.selectedBall = reader.Read<System.Int32>(ES3Type_int.Instance);
                        break;
                    case "noAds":
                        instance.noAds = reader.Read<System.Boolean>(ES3Type_bool.Instance);
                        break;
                    default:
                        // Skipping unknown names lets data with extra properties still load.
                        reader.Skip();
                        break;
                }
            }
		}


		protected override object ReadObject<T>(ES3Reader reader)
		{
            // Fields missing from the data keep the values a new SaveInfo starts with.
            var instance = new SaveInfo();
            ReadObject<T>(reader, instance);
            return instance;
		}
	}
}
