namespace Utils
{
	/// <summary>
	/// One item of a level pack: its id and its X and Y in world units.
	/// </summary>
	public class ItemLevelParser
	{
		private int id;
		private float posX;
		private float posY;

		public ItemLevelParser(int id, float posX, float posY)
		{
			this.id = id;
			this.posX = posX;
			this.posY = posY;
		}

		public int getID() {
			return id;
		}
		public float getPosX() {
			return posX;
		}
		public float getPosY() {
			return posY;
		}
	}
}
