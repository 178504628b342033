using System.Collections;

public enum BodyState
{
	SMALL,
	LARGE
}

public enum CharacterState
{
	IDLE,
	RUNNING,
	JUMPING,
	SHITDOWN
}

public enum IEntry
{
	Horiziontal,
	Vertial
}

public enum BrickType
{
	NORMAL,
	COIN,
	BLACK_BOX,
	BOMB
}

public enum BoxBonusType
{
	COIN_BONUS,
	MUSHROOM_BONUS,
	FLOWER_BONUS,
	STAR_BONUS
}

public enum BoxState
{
	CLOSED,
	OPENED
}

public enum BonusType
{
	MUSHROOM,
	FLOWER,
	STAR
}

public enum ButtonName
{
	Yes,
	No
}

public enum TaskState
{
	None,
	Success,
	Error,
	Cancel,
	PermisionNotPermitted
}

public enum EventCategory
{
	Facebook,
	ExitAd,
	FloatAd,
	MoreAd
}

public enum FloatAdPos
{
	TOP_LEFT,
	TOP_RIGHT,
	BOTTOM_LEFT,
	BOTTOM_RIGHT
}

public enum PrefKey
{
	AutoInviteCount,
	CanAutoInviteFriend,
	LastAutoInviteFacebook,
	PublishActionPermissed,
	TodayFirstSetConfig,
	UserFriendsPermissed
}

public enum SoundInterruptType
{
	Interrupt
}

public delegate void FacebookCustomFriendDelegate(TaskState state, string message, ArrayList friendIds);

public delegate void OnItemClick(int index);
