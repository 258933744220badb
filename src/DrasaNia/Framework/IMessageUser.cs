/*
 * Identifies a message user by a Guid and holds its SocketToken.
 */
using System;

namespace DrasaNia.Framework
{
	public interface IMessageUser
	{
		Guid UniqueID
		{ get; set; }
		
		SocketToken SocketToken
		{ get; set; }
	}
}
