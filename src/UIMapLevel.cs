/*
 * A map tile for one tower of one world. It builds its icon, star row and number label from the
 * tower's progress, and it plays reveal animations for progress the player has not yet seen.
 * Refresh spawns the items once, updates the material and label, and queues the tile with the
 * manager when an unseen change exists. The manager later calls Animate, which plays one change,
 * marks it seen on the tower and re-enters until nothing is pending. MapUpdate loops a pulse or a
 * bob on the icon, and CompareTo gives the world-then-tower order that the manager's sorts rely
 * on.
 */
using UnityEngine;

public class UIMapLevel : UIMapElement {

	/// <summary>
	/// Keys into ProgressKeeper.worldRegistry; a negative towerIndex makes the tower property
	/// return null.
	/// </summary>
	public int worldIndex;
	public int towerIndex;
	
	public Material unlockedMaterial;
	public AudioSource unlock;
	
	public UIMapLevelLabel labelPrefab;
	public ParticleSystem artifactParticles;
	
	
	protected UIMapLevelLabel _label;
	protected MeshRenderer _renderer;
	protected Transform _iconTransform;
	
	protected UILevelStars _stars;
	
	/// <summary>
	/// Stops SpawnItems from building the icon, artifact and stars more than once across repeated
	/// Refresh calls.
	/// </summary>
	protected bool _itemsSpawned;
	
	/// <summary>
	/// Returns the WorldData.
	/// </summary>
	/// <value>The world.</value>
	public WorldData world {
		get { return ProgressKeeper.worldRegistry[worldIndex]; }
	}
	
	/// <summary>
	/// Returns the TowerData.
	/// </summary>
	/// <value>The tower.</value>
	public TowerData tower {
		get {
			if (towerIndex < 0)
				return null;
			
			return world[towerIndex];
		}
	}
	
	/// <summary>
	/// True while the tower is unlocked but not yet passed.
	/// </summary>
	public override bool pulsing
	{
		get
		{
			TowerData tower = this.tower;
			return tower.unlocked && !tower.passed;
		}
	}
	
	public override bool passed
	{
		get
		{
			TowerData tower = this.tower;
			if(tower == null)
				return false;
			return tower.passed;
		}
	}
	
	protected override void Awake()
	{
		base.Awake();
		
		_label = Instantiate(labelPrefab) as UIMapLevelLabel;
		_label.transform.parent = transform;
		_label.transform.localPosition = Vector3.zero;
		_label.transform.localRotation = Quaternion.AngleAxis(45, Vector3.up);
		_itemsSpawned = false;
	}
	
	/// <summary>
	/// If the inherited unlocked flag is set but the tower is not yet unlocked, the tile is queued
	/// for the unlock animation and base.Refresh is skipped. The animations run later, when the
	/// manager walks its queue.
	/// </summary>
	public override void Refresh ()
	{
		TowerData t = tower;
		
		SpawnItems(t);
		
		if(_renderer)
		{
			_renderer.transform.parent = transform;
			if(!t.artifactCompleted && t.unlocked)
				_renderer.sharedMaterial = unlockedMaterial;
		}

		if(_label != null)
			_label.gameObject.SetActive(t.unlocked);

		SetLabelText();
		
		if(unlocked && !t.unlocked)
		{
			manager.AnimateElement(this);
			return;
		}
		
		if(t.isChallenge)
		{
			if(!t.seenPassed && t.passed)
			{
				// Shrinks the icon to zero so that the animation's scale-up to Vector3.one reveals
				// it.
				_iconTransform.localScale = Vector3.zero;
				manager.AnimateElement(this);
			}
		}
		else
		{
			if(!t.seenArtifactCompleted && t.artifactCompleted)
			{
				_iconTransform.localScale = Vector3.zero;
				manager.AnimateElement(this);
			}
			else if(t.seenCompletedChallenges < t.completedChallenges)
			{
				manager.AnimateElement(this);
			}
		}
		
		base.Refresh();
	}
	
	/// <summary>
	/// Checks run in the same order as in Refresh. The artifact handler and the mission handler
	/// call Animate again when they finish, so several pending changes play one after another
	/// before the callback fires.
	/// </summary>
	public override void Animate (System.Action callback)
	{
		if(!tower.unlocked)
		{
			AnimateUnlockedPath(callback);
			return;
		}
		
		if(tower.isChallenge)
		{
			if(!tower.seenPassed)
			{
				AnimatePassed(callback);
				return;
			}
		}
		else
		{		
			if(!tower.seenArtifactCompleted && tower.artifactCompleted)
			{
				AnimateCompletedArtifact(callback);
				return;
			}
			if(tower.seenCompletedChallenges < tower.completedChallenges)
			{
				AnimateCompletedMission(callback);
				return;
			}
		}
		
		if(callback != null)
			callback();
	}
	
	/// <summary>
	/// A non-level object compares as smaller than this level. Example: world 2 tower 0 sorts after
	/// world 1 tower 5.
	/// </summary>
	public override int CompareTo (object obj)
	{
		UIMapLevel level = obj as UIMapLevel;
		if(level == null)
			return 1;
		if(worldIndex > level.worldIndex)
			return 1;
		if(worldIndex < level.worldIndex)
			return -1;
		if(towerIndex > level.towerIndex)
			return 1;
		if(towerIndex < level.towerIndex)
			return -1;
		return 0;
	}
	
	/// <summary>
	/// cyclePct repeats every 4 seconds of time and cyclePct2 every 2 seconds. Each half of a cycle
	/// is eased, then lerped out and back. Example: time 5 gives cyclePct 0.25, doubled to 0.5,
	/// which eases to 0.5, so the scale sits midway between 1 and 1.15.
	/// </summary>
	public override void MapUpdate (float time)
	{
		base.MapUpdate (time);
		
		float cyclePct = time * 0.25f;
		cyclePct -= Mathf.Floor(cyclePct);
		
		float cyclePct2 = time * 0.5f;
		cyclePct2 -= Mathf.Floor(cyclePct2);
		
		if(_iconTransform != null)
		{
			// A tower without a completed artifact pulses in scale; a completed one bobs up 0.5
			// units and back.
			if(!tower.artifactCompleted)
			{
				if(cyclePct < 0.5f)
				{
					cyclePct *= 2;
					cyclePct = GoKitLiteEasing.Quadratic.EaseInOut(cyclePct, 1);
					_iconTransform.localScale = Vector3.Lerp(Vector3.one, new Vector3(1.15f, 1.15f, 1.15f), cyclePct);
				}
				else
				{
					cyclePct = (cyclePct - 0.5f) * 2;
					cyclePct = GoKitLiteEasing.Quadratic.EaseInOut(cyclePct, 1);
					_iconTransform.localScale = Vector3.Lerp(new Vector3(1.15f, 1.15f, 1.15f), Vector3.one, cyclePct);
				}
			}
			else
			{
				if(cyclePct2 < 0.5f)
				{
					cyclePct2 *= 2;
					cyclePct2 = GoKitLiteEasing.Quadratic.EaseInOut(cyclePct2, 1);
					_iconTransform.localPosition = new Vector3(0, Mathf.Lerp(0, 0.5f, cyclePct2), 0);
				}
				else
				{
					cyclePct2 = (cyclePct2 - 0.5f) * 2;
					cyclePct2 = GoKitLiteEasing.Quadratic.EaseInOut(cyclePct2, 1);
					_iconTransform.localPosition = new Vector3(0, Mathf.Lerp(0.5f, 0f, cyclePct2), 0);
				}
			}
		}
	}
	
	private void OnClick()
	{
		manager.SelectLevel(this);
	}
	
	/// <summary>
	/// Animates the icon if the tower has been passed
	/// </summary>
	/// <param name="callback">Callback.</param>
	protected void AnimatePassed(System.Action callback)
	{
		// The seen flag is set before the tween, so a later Refresh will not queue this change
		// again.
		tower.SeePassed();
		ParticleSystem ps = Instantiate(artifactParticles, _iconTransform.position, Quaternion.identity) as ParticleSystem;
		ps.Play();
		GoKitLite.instance.scaleTo(_iconTransform, 0.25f, Vector3.one, 0, GoKitLiteEasing.Back.EaseOut)
			.setCompletionHandler(delegate(Transform t) {
				if(callback != null)
					callback();
			});
	}
	
	/// <summary>
	/// Animates the icon if the artifact was completed
	/// </summary>
	/// <param name="callback">Callback.</param>
	protected void AnimateCompletedArtifact(System.Action callback)
	{
		tower.SeeCompleteArtifact();
		
		ParticleSystem ps = Instantiate(artifactParticles, _iconTransform.position, Quaternion.identity) as ParticleSystem;
		ps.Play();
		GoKitLite.instance.scaleTo(_iconTransform, 0.25f, Vector3.one, 0, GoKitLiteEasing.Back.EaseOut)
			.setCompletionHandler(delegate(Transform t) {
				// Rebuilds the stars for the updated tower, then runs Animate again to play any
				// pending mission stars.
				_stars.SetLevel(tower);
				Animate(callback);
			});
	}
	
	/// <summary>
	/// Animates the label if missions were completed in this tower
	/// </summary>
	/// <param name="callback">Callback.</param>
	protected void AnimateCompletedMission(System.Action callback)
	{
		// A star is lit incrementally, starting with most recently non-completed index until completed count
		// reaches the challenge index
		_stars.AnimateCompleteStar(tower.seenCompletedChallenges, delegate() {
			Animate(callback);
		});
		// The star index is read from the seen count before this call updates it.
		tower.SeeCompleteChallenge();
	}
	
	/// <summary>
	/// Animates the tile if it has recently become unlocked
	/// </summary>
	/// <param name="callback">Callback.</param>
	protected void AnimateUnlockedPath(System.Action callback)
	{
		// Takes the first connection whose element is passed; with none, the tile pops up with no
		// delay.
		MapConnection p = null;
		for(int n=0; n < connections.Length; ++n)
		{
			if(connections[n].element.passed)
			{
				p = connections[n];
				break;
			}
		}
		
		if(p == null)
		{
			AnimateUnlocked(callback, 0);
			return;
		}
		
		// The helper waits for two reports, one from the path and one from the tile, then runs the
		// callback and plays the unlock sound.
		CallbackHelper helper = CallbackHelper.Get(delegate() {
			if(callback != null) callback();
			unlock.Play();
		}, 2);
		
		p.AnimateUnlockPath(helper.Callback);
		// Each path point adds 0.1 s of delay, so a path of 8 points holds the tile back 0.8 s.
		AnimateUnlocked(helper.Callback, p.points.Length * 0.1f);
	}
	
	/// <summary>
	/// Scales to 1.5x over 0.15 s, then swaps in the unlocked material and shows the label at the
	/// peak. It then scales back to the stored scale and only after that calls tower.Unlock, so the
	/// tower's state changes after the visual.
	/// </summary>
	protected void AnimateUnlocked(System.Action callback, float delay)
	{
		Vector3 scale = transform.localScale;
		GoKitLite.instance.scaleTo(transform, 0.15f, scale*1.5f, delay, GoKitLiteEasing.Quadratic.EaseOut)
			.setCompletionHandler(delegate(Transform tran) {
				if(_renderer)
					_renderer.sharedMaterial = unlockedMaterial;
				_label.gameObject.SetActive(true);
				GoKitLite.instance.scaleTo(tran, 0.15f, scale, 0, GoKitLiteEasing.Quadratic.EaseOut)
					.setCompletionHandler(delegate(Transform t) {
						tower.Unlock();
						if(callback != null)
							callback();
					});
			});
	}
	
	protected virtual void SetLabelText()
	{
		// Shows the tower's 1-based number: index 0 displays as 1.
		_label.SetText((tower.index + 1).ToString());
		_label.SetActiveBackground(tower.artifactCompleted);
	}
	
	/// <summary>
	/// Chooses one model. A passed challenge gets a totem as its icon; an unpassed challenge or an
	/// unpassed level gets a renderer that Refresh can recolour. A passed level gets a finished or
	/// artifact model carrying an artifact 1 unit above it. Challenges return before the stars are
	/// made, so _stars stays null for them.
	/// </summary>
	protected virtual void SpawnItems(TowerData t)
	{
		if(_itemsSpawned)
			return;
		
		_itemsSpawned = true;
		if(t.isChallenge)
		{
			if(t.passed)
			{
				_iconTransform = (Instantiate(manager.challengeTotem) as GameObject).transform;
				_iconTransform.parent = transform;
				_iconTransform.localPosition = Vector3.zero;
				return;
			}
			
			// Not parented here; Refresh attaches _renderer to this tile.
			_renderer = Instantiate(manager.challengeIcon, transform.position, transform.rotation) as MeshRenderer;
			return;
		}
		
		if(!t.passed)
		{
			_renderer = Instantiate(manager.levelIcon, transform.position, transform.rotation) as MeshRenderer;
		}
		else
		{
			GameObject model;
			if(!t.artifactCompleted)
				model = Instantiate(manager.levelFinishedIcon, transform.position, transform.rotation) as GameObject;
			else
				model = Instantiate(manager.artifactCompleteIcon, transform.position, transform.rotation) as GameObject;
			
			Artifact artifact = Instantiate(manager.artifact, transform.position + new Vector3(0, 1f, 0), Quaternion.identity) as Artifact;
			artifact.towerData = tower;
			
			_iconTransform = model.transform;
			
			artifact.transform.parent = _iconTransform;
			model.transform.parent = transform;
		}
		
		// The stars are rotated 45 degrees to match the label and are parented to the icon, so
		// they move with its pulse or bob.
		_stars = Instantiate(manager.levelStars, transform.position, Quaternion.AngleAxis(45, Vector3.up)) as UILevelStars;
		_stars.SetLevel(t);
		_stars.transform.parent = _iconTransform;
	}
}
