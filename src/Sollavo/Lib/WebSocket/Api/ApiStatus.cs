/*
 * WebSocket API status codes grouped by range: 200 to 202 are success and room membership, 501 to
 * 505 are failures, and 550 to 552 are server errors.
 */
namespace Sollavo.Lib.WebSocket.Api
{
    public enum ApiStatus : int
    {
        None = 0,

        Ok = 200,
        RoomMemberJoin = 201,
        RoomMemberExit =202,

		FailedLogin = 501,
		NotFoundRoom = 502,
		OverLimitedSeat = 503,
		RoomOwnerExit = 504,
		RoomNotReady = 505,

		ServerErrorJsonParse = 550,
		ServerErrorNeedJsonMember = 551,
		ServerErrorRedis = 552,

        Max = 999999
    }
}
