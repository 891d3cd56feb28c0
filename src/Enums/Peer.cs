/*
 * Network role of this side; the zero default None means no role.
 */
namespace Enums
{
public enum Peer
{
	None,
	Server,
	Client
}
}
