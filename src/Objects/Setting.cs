using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace QUASAREN.Platform.Objects
{
	/// <summary>
	/// A setting at one enumSettingLevel level of one object. GetSetting's include fills only
	/// Value ('value'), only Names ('names') or only Settings ('coll').
	/// </summary>
	[DataContract]
	public class Setting : IExtensibleDataObject
	{
		[DataMember(EmitDefaultValue = false)]
		public string Name { get; set; }
		[DataMember(EmitDefaultValue = false)]
		public string Level { get; set; }
		[DataMember(EmitDefaultValue = false)]
		public int ObjectId { get; set; }
		[DataMember(EmitDefaultValue = false)]
		public string Value { get; set; }
		[DataMember(EmitDefaultValue = false)]
		public List<string> Names { get; set; }
		[DataMember(EmitDefaultValue = false)]
		public List<Setting> Settings { get; set; }
		public ExtensionDataObject ExtensionData { get; set; }
	}
}
