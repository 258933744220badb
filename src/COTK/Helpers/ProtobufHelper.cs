/*
 * Loads and saves objects as serialized bytes through bundle file utilities; loading gives the
 * type's default when the file is missing or unread, and saving a null object writes nothing.
 */
using OBRONEX.BundleManager;
using ProtoBuf;
using DrasaNia.Framework;

namespace COTK.Helpers
{
	public class ProtobufHelper
	{
		public static T loadFrom<T>(string filePath)
		{
			if(!BundleFileUtils.checkFileExist(filePath))return default(T);
			byte[] buffer = BundleFileUtils.loadFileByByte(filePath);
			if(buffer == null)return default(T);		
			return SerializationHelper.Deserialize<T>(buffer);
		}
		public static void Save<T>(T obj,string filePath)
		{
			if(obj==null)return ;
			byte[] buffer = SerializationHelper.Serialize<T>(obj);
			BundleFileUtils.writeFileByByte(filePath,buffer);
		}
	}
}
