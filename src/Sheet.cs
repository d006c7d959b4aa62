/*
 * One walk grid of a SceneObj (SceneObj.m_sheets[m_sheetIndex]): m_cells the walkable 16-pixel cells, m_zones the
 * zone cells, m_path the route of this sheet's walker.
 */
public class Sheet
{
	public SceneCell[]	m_cells;
	public SceneCell[]	m_zones;
	public SheetPath	m_path;
}
