/// <summary>
/// Bubble around the player from the bubble gum charm or treasure. Each hit it absorbs costs one
/// point of defense; the player pops it when the defense runs out.
/// </summary>
public class BubbleGumShield : Entity
{
	public int m_defense;

	public override void initialize()
	{
		base.initialize();
		m_animator.Play("idle");
	}

	public void doDamage()
	{
		m_defense -= 1;
		m_animator.PlayWithCallBack("hit", () => {
			m_animator.Play("idle");
		});
	}

	public void pop()
	{
		m_defense = 0;
		m_animator.Play("pop");
		fadeOutAndDestroy();
	}

	public void setToForeground()
	{
		sortingLayer = "UI";
	}

	public void setToMidground()
	{
		sortingLayer = "Default-Midground";
	}

	public void setToDefaultLayer()
	{
		sortingLayer = "Default";
	}
}
