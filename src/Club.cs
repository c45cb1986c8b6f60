/// <summary>
/// One club of the player's collection. The bag and the full list share instances, and the name is
/// its identity.
/// </summary>
public class Club
{
	public enum CLUB_TYPE
	{
		NONE,
		DRIVER,
		WOOD,
		HYBRID,
		IRON,
		WEDGE,
		SAND_WEDGE,
		PUTTER,
		OTHER
	}

	// The type as shown ("Sand Wedge") and as parsed; text with no known type parses to OTHER.
	public class ClubTypeValue
	{
		public readonly string asString;
		public readonly CLUB_TYPE asType;

		public ClubTypeValue(string text)
		{
			asString = text;
			asType = Parse(asString);
		}

		static CLUB_TYPE Parse(string text)
		{
			switch (text.Trim().ToUpperInvariant())
			{
				case "DRIVER": return CLUB_TYPE.DRIVER;
				case "WOOD": return CLUB_TYPE.WOOD;
				case "HYBRID": return CLUB_TYPE.HYBRID;
				case "IRON": return CLUB_TYPE.IRON;
				case "WEDGE": return CLUB_TYPE.WEDGE;
				case "SAND WEDGE": return CLUB_TYPE.SAND_WEDGE;
				case "PUTTER": return CLUB_TYPE.PUTTER;
				default: return CLUB_TYPE.OTHER;
			}
		}
	}

	public readonly string clubName;
	public readonly string number;
	public readonly ClubTypeValue type;
	bool equipped;

	public bool isEquipped { get { return equipped; } }

	public Club(string clubName, string type, string number)
	{
		this.clubName = clubName;
		this.type = new ClubTypeValue(type);
		this.number = number;
	}

	public void SetClubEquipped(bool isEquipped)
	{
		equipped = isEquipped;
	}
}
