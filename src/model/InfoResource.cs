namespace model
{
/// <summary>
/// Name and description text read from the info config for one hero or skill type id.
/// </summary>
public class InfoResource
{
	protected int typeID;
	protected string name;
	protected string desc;

	public InfoResource(int typeID)
	{
		this.typeID = typeID;
	}

	public int getTypeID()
	{
		return typeID;
	}

	public void setName(string name)
	{
		this.name = name;
	}

	public void setDesc(string desc)
	{
		this.desc = desc;
	}
}
}
