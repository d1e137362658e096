using UnityEngine;

/// <summary>
/// In game options.
/// Abre o menu de escolha configurações de escolha controle ou teclado
/// </summary>
public class InGameOptions : OptionsMenu {
	
	private bool _active = false;
	
	public bool active
	{
		get
		{
			return _active;
		}
		set
		{
			if (value)
			{
				AOnEnable();
				_active = true;
			}
			else
			{
				_actualizeGuiGroupActualRect = false;
				_active = false;
			}
		}
	}
	
	public override void AOnEnable ()
	{
		_guiGroupActualRect = _guiGroupFinalRect;
		_actualizeGuiGroupActualRect = true;
		_buttonClicked = false;
	}
	
	public override void AUpdate ()
	{
		
		if (_active)
		{
			base.AUpdate();
		}
	}
	
	public override void AOnGUI ()
	{

		
		if (_active)
		{
			base.AOnGUI();
		}		
	}

	protected override void PrepareToDisable (MenuBehaviour toChange)
	{
		active = false;
	}
}
