/// <summary>
/// A point of the hacker kit's grid.
/// </summary>
public class Vec2 {
	public int x;
	public int y;

	public void setXY(int x, int y) {
		this.x = x;
		this.y = y;
	}
}
