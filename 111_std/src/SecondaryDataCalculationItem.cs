/// <summary>
/// Subclasses this,
/// so that it can be cast to a CalculationsPanelItem
/// </summary>
internal unsafe class SecondaryDataCalculationItem : UIFramework.CalculationsPanelItem
{
	/// <summary>
	/// Keeps the execution pointer exactly as given, without copying it, and dereferences it
	/// immediately, so pCalculation must not be null. CanAbort starts out as the abortability
	/// reported by the execution's secondary data calculation.
	/// </summary>
	public SecondaryDataCalculationItem(BackgroundProcessTask.Execution* pCalculation)
	{
		m_pCalculation = pCalculation;

		m_canAbort = true;

		m_canAbort = m_pCalculation->getSecondaryDataCalculation()->isAbortable();

		System.GC.KeepAlive(this);
	}

	public override UIFramework.CalculationsPanelItem.Status ItemStatus
	{
		get
		{
			// Maps the execution state to a panel status: Created gives Waiting, Queued gives
			// WaitingForLaunch, Running gives Running and Complete gives Complete; any other state
			// falls through to Unknown.
			switch (m_pCalculation->getState())
			{
			case BackgroundProcessTask.ExecutionState.Created:
				{
					System.GC.KeepAlive(this);
					return UIFramework.CalculationsPanelItem.Status.Waiting;
				}
			case BackgroundProcessTask.ExecutionState.Queued:
				{
					System.GC.KeepAlive(this);
					return UIFramework.CalculationsPanelItem.Status.WaitingForLaunch;
				}
			case BackgroundProcessTask.ExecutionState.Running:
				{
					System.GC.KeepAlive(this);
					return UIFramework.CalculationsPanelItem.Status.Running;
				}
			case BackgroundProcessTask.ExecutionState.Complete:
				{
					System.GC.KeepAlive(this);
					return UIFramework.CalculationsPanelItem.Status.Complete;
				}
			default:
				break;
			}

			return UIFramework.CalculationsPanelItem.Status.Unknown;
		}
	}

	public override bool CanAbort
	{
		get
		{
			return m_canAbort;
		}
		set
		{
			// The setter raises a CanAbort change notification on every assignment, even when the
			// new value equals the old one.
			m_canAbort = value;
			base.NotifyPropertyChanged("CanAbort");
		}
	}

	/// <summary>
	/// Equality means identity of the wrapped execution pointer, so two distinct item objects over
	/// the same execution compare equal. An other that is null or is not a
	/// SecondaryDataCalculationItem is not equal.
	/// </summary>
	public override bool Equals(UIFramework.CalculationsPanelItem other)
	{
		var derivedOther = other as SecondaryDataCalculationItem;
		if (object.ReferenceEquals(derivedOther, null))
		{
			System.GC.KeepAlive(this);
			return (object.ReferenceEquals(this, null));
		}

		bool val_2 = false;
		if (!object.ReferenceEquals(this, null))
		{
			val_2 = m_pCalculation == derivedOther.m_pCalculation;
		}

		return val_2;
	}

	public bool isAbortable(int containerIndex)
	{
		bool isAbortable;
		// Container 0 always defers to the calculation's own abortability, and other containers do
		// so only when isAbortableInDependencyUX is true. For example, index 2 with that flag
		// false returns false without asking the calculation.
		if (m_pCalculation->isAbortableInDependencyUX() || containerIndex == 0)
		{
			isAbortable = m_pCalculation->getSecondaryDataCalculation()->isAbortable();
		}
		else
		{
			isAbortable = false;
		}

		System.GC.KeepAlive(this);

		return isAbortable;
	}

	public override bool restartCalculation()
	{
		{
			// The result of the execution's restart is returned unchanged.
			bool val = m_pCalculation->restart();

			System.GC.KeepAlive(this);

			return val;
		}
	}

	/// <summary>
	/// Gives subclasses the raw execution pointer; ownership stays with whoever supplied it.
	/// </summary>
	protected BackgroundProcessTask.Execution* getCalculation()
	{
		{
			return m_pCalculation;
		}
	}

	private BackgroundProcessTask.Execution* m_pCalculation;

	private bool m_canAbort;
}
