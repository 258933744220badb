/*
 * Protobuf contract for a user passport: only Username, Token, RandomID and SDKTag are written, so
 * the validity times, renew delegates and VarTable do not survive a protobuf round trip such as
 * DeepClone.
 */
using System;
using System.Collections.Generic;
using ProtoBuf;

namespace DrasaNia.Framework
{
	[ProtoContract]
	public class Passport
    {
        [ProtoMember(1)]
		public string Username;

		[ProtoMember(2)]
		public string Token;
        
        [ProtoMember(3)]
        public string RandomID;

        [ProtoMember(4)]
        public string SDKTag;

        public DateTime ValidUntil;

		public Action<Passport> DailyRenewFunction;

		public Action<Passport> RenewFunction;

		public DateTime NextRenewTime;

		public Dictionary<PassportVar, object> VarTable = new Dictionary<PassportVar, object>(); 
		
	    public Passport()
	    {
	        
	    }

	    /// <summary>
		/// 判断是否等于其他Passport
		/// </summary>
		/// <param name="passport"></param>
		/// <returns></returns>
		public bool IsEqual(Passport passport)
        {
            // Compares only these three strings with ordinal ==, so SDKTag and the other members
            // are ignored; the argument must not be null.
            return this.Username == passport.Username
                && this.Token == passport.Token
                && this.RandomID == passport.RandomID;
        }

    }
}
