using ExitGames.Client.Photon;


/// <summary>
/// Implemented by components that write and read their state in OnPhotonSerializeView.
/// </summary>
public interface IPunObservable
{
	void OnPhotonSerializeView(PhotonStream stream, PhotonMessageInfo info);
}

/// <summary>
/// Types of custom authentication.
/// </summary>
public enum CustomAuthenticationType : byte
{
    Custom = 0,
    Steam = 1,
    Facebook = 2,
    /// <summary>
    /// None is 255, which leaves the low numbers for real types.
    /// </summary>
    None = byte.MaxValue
}

/// <summary>
/// Options for how ownership of a PhotonView is handled.
/// </summary>
public enum OwnershipOption
{
	/// <summary>Ownership stays with the creator and can't be taken over.</summary>
	Fixed,
	
	/// <summary>Ownership can be taken over by another player.</summary>
	Takeover,
	
	/// <summary>Ownership has to be requested from the current owner.</summary>
	Request
}

public enum ViewSynchronization { Off, ReliableDeltaCompressed, Unreliable, UnreliableOnChange }
public enum OnSerializeTransform { OnlyPosition, OnlyRotation, OnlyScale, PositionAndRotation, All }
public enum OnSerializeRigidBody { OnlyVelocity, OnlyAngularVelocity, All }

/// <summary>
/// Available logging levels for PUN's ILogger. Controls how verbose PUN is.
/// </summary>
public enum PhotonLogLevel
{
    /// <summary>Show only errors. Minimal output. Note: Some might be "runtime errors" that you should expect.</summary>
    ErrorsOnly, 

    /// <summary>Logs some of the workflow, calls and results.</summary>
    Informational,

    /// <summary>Every available log call gets into the console/log. Only use for debugging.</summary>
    Full,
}
public enum PlayerState
{
    Kill,
    Survive,
    Die
}
public enum SecondaryState
{
    Warrior,
    Rogue,
    Defender,
    Archer
}
/// <summary>
/// Each member's explicit number is its value. none is 4 and sits between jp and au, so reordering
/// or renumbering changes what is stored or sent.
/// </summary>
public enum CloudRegionCode { eu = 0, us = 1, asia = 2, jp = 3, au = 5, none = 4 }


public interface AttackInt
{
    /// <summary>
    /// The int chooses which attack to run.
    /// </summary>
    void Attack(int whichAttack);
	void Attack1(int whichAttack);
    void Attack2(int whichAttack);

    //Propertate pentru cooldown
    float Attack1Cooldown { get; set; }
    float Attack2Cooldown { get; set; }

}
public interface ConcreteAttackInt
{

    void OnAttackEndAction();


}

public interface IPlayerState
{
    PlayerState State { get; set; }
}
public interface IScore
{
    /// <summary>
    /// PlayerScoreUI shows this value next to the player name.
    /// </summary>
    int Score { get; set; }
}
public interface IPlayerHealth
{
    /// <summary>
    /// The amount is a whole number of damage points.
    /// </summary>
    void DealDamage(int amount);
    void Die();
}
public interface IStateManager
{
    void ChangeState(int state);
}


/*NETWORK CONNECTION STATES
 * 
 */
public enum ConnectionState
{
    Disconnected, Connecting, Connected, Disconnecting, InitializingApplication
}

/// <summary>
/// Lobby type defines how matchmaking is intended to behave using this lobby.
/// </summary>
public enum LobbyType : byte
{
	/// <summary>
	/// This lobby is used unless another is defined by game or JoinRandom.
	/// </summary>
	Default = 0, 

	/// <summary>
	/// Room-lists are filtered by a SQL-like string.
	/// </summary>
	SqlLobby = 2, 
}

/// <summary>
/// Backed by byte. Keep the explicit values, since they are what each mode stands for.
/// </summary>
public enum MatchmakingMode : byte
{
	/// <summary>
	/// Fills up rooms (oldest first) to get players together as fast as possible. Default.
	/// </summary>
	FillRoom = 0,

	/// <summary>
	/// Distributes players across available rooms one after another.
	/// </summary>
	SerialMatching = 1,

	/// <summary>Joins a random matching room.</summary>
	RandomMatching = 2
}

public enum ServerConnection { MasterServer, GameServer, NameServer }


/// <summary>The kind of room join operation.</summary>
internal enum JoinType
{
	/// <summary>Creates a new room.</summary>
	CreateGame,
	
	/// <summary>Joins an existing room.</summary>
	JoinGame,
	
	/// <summary>Joins a random room.</summary>
	JoinRandomGame,
	
	/// <summary>Joins a room or creates it if it doesn't exist.</summary>
	JoinOrCreateOnDemand
}
