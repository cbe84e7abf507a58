/*
 * Drives a touch-controlled player piece in a turn-based game. While Turn is set, FixedUpdate
 * reads one touch per fixed step: dragging from this object's collider builds a chain of Point
 * objects, optionally ending on one enemy, and releasing resolves that chain. A resolved chain
 * walks the piece along the points, damages the enemy, or adds Shield and Heall, then clears the
 * chain and charges Active one per point. The lists arr and arr1 hold the chain while it is
 * dragged and are copied into points and enemy after each change, with flags one1, one3 and one4
 * tracking touch, chain and pending release. DamH and DamS are coroutines reached by message that
 * hurt this piece and start DieEff once Heall reaches zero or below.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityScript.Lang;

[Serializable]
public class Player : MonoBehaviour
{
	/// <summary>
	/// Current values; the three const fields below are their limits, loaded in Start, used to
	/// clamp Shield and Heall gains and shown beside Active.
	/// </summary>
	public int Heall;
	public int Shield;
	/// <summary>
	/// Spent on each resolved release by points.Length, and by weapon and skill costs; a chain
	/// grows only while points.Length is below it, and at 0 during Turn the Game's enemy turn is
	/// started.
	/// </summary>
	public int Active;
	public int Heallconst;
	public int Shieldconst;
	public int Activeconst;
	public TextMesh HeallM;
	public TextMesh ShieldM;
	public TextMesh ActiveM;
	public GameObject DieEf;
	public bool Die;
	public float dist = 0;
	/// <summary>
	/// Per-chain counters fed by Points named "T", "g", "O" and "Z": a run of k equal-named linked
	/// points adds k when k is 2 or more and nothing for a lone point, so values of 0 or at least 2
	/// are the ones that occur; all four are zeroed whenever the chain is cleared.
	/// </summary>
	public int T = 0;
	public int g = 0;
	public int O = 0;
	public int Z = 0;
	public GameObject Cam;
	public GameObject[] Cleararr;
	public GameObject[] pointsToUse;
	public GameObject[] points;
	public GameObject[] enemy;
	/// <summary>
	/// Chain of Point objects in touch order; points is rebuilt from it after each change, so edits
	/// go through arr first.
	/// </summary>
	public UnityScript.Lang.Array arr;
	/// <summary>
	/// Holds one entry per chain, null until an enemy is linked and then that enemy; enemy is its
	/// copy, so enemy[0] == null means no target yet.
	/// </summary>
	public UnityScript.Lang.Array arr1;
	public GameObject target;
	public bool Muve;
	public bool Eff;
	/// <summary>
	/// one1 is set when the touch lands on this object, one3 while a chain exists, and one4 when a
	/// release has work to resolve.
	/// </summary>
	public bool one1;
	public bool one2;
	public bool one3;
	public bool one4;
	public bool Attack;
	/// <summary>
	/// onceshow1 marks that the hovered enemy's DamLine was shown and onceshow that Show was sent;
	/// both are reset on release.
	/// </summary>
	public bool onceshow;
	public bool onceshow1;
	/// <summary>
	/// Seconds the current touch has rested on an enemy; Show is sent once it exceeds 1.
	/// </summary>
	public float t = 0;
	public GameObject field;
	public float wait = 0;
	public bool Turn;
	public Game Game;
	public GameObject Kolo;
	public GameObject zone;
	public bool Run;
	public bool tut;
	public Sprite sFace;
	public SpriteRenderer SpriteFace;
	public bool Mode;
	public TextMesh InterFPlayerH;
	public TextMesh InterFPlayerS;
	public GameObject interPlayer;
	public TextMesh InterFEnemyH;
	public TextMesh InterFEnemyS;
	public TextMesh formul;
	/// <summary>
	/// Copied from the targeted enemy's Shield when it is linked; read only by the damage preview.
	/// </summary>
	public int EnemyShield = 0;
	/// <summary>
	/// Split of g into a shield part (x) and a Heall part (y), recomputed each step while attacking
	/// and sent to enemies by DamS.
	/// </summary>
	public Vector2 X;
	public GameObject Face;
	public GameObject ef;
	public TextMesh DamEff;
	public TextMesh ShEff;
	public GameObject DesEff;
	public TextMesh S_Eff;
	public TextMesh H_Eff;
	public GameObject[] slot;
	public GameObject selslot;
	public bool weap;
	public bool onceweap;
	public bool skill;
	public bool onceskill;
	public GameObject[] skillslot;
	public GameObject selsskill;
	public int skillCost = 0;
	/// <summary>
	/// Walk state: muveonce runs the walk, p is the path, id the next index and cor the end
	/// position.
	/// </summary>
	public bool muveonce;
	public GameObject[] p;
	public int id = 0;
	public Vector3 cor;
	/// <summary>
	/// Both lists must exist before the first touch, since later code indexes, clears and copies
	/// them without creating them.
	/// </summary>
	public Player()
	{
		arr = new UnityScript.Lang.Array();
		arr1 = new UnityScript.Lang.Array();
	}
	
	/// <summary>
	/// Constants are loaded before the copy so a game starts at full values; with tut set the
	/// Inspector values are used instead.
	/// </summary>
	public virtual void  Start()
	{
		if (!tut)
		{
			Heallconst = PlayerPrefs.GetInt("h");
			Shieldconst = PlayerPrefs.GetInt("s");
			Activeconst = PlayerPrefs.GetInt("a");
		}
		Heall = Heallconst;
		Shield = Shieldconst;
		Active = Activeconst;
	}
	
	public virtual void  TurnUp()
	{
		
	}
	
	public virtual void  FixedUpdate()
	{
		if (!Die)
		{
			// Refreshed every fixed step, so damage taken by the coroutines shows up on the next
			// step.
			HeallM.text = string.Empty + Heall;
			ShieldM.text = string.Empty + Shield;
			// Steps 0.5 units per fixed step toward p[id], advancing id once within 0.01; for a
			// 4-point path id goes 0, 1, 2, then the final leg heads to cor. With one point the
			// bound is -1, so the piece goes straight to cor.
			if (muveonce)
			{
				if (id < p.Length - 2)
				{
					float a = Vector3.Distance(transform.position, p[id].transform.position);
					if (!(a > 0.01f))
					{
						id++;
					}
					transform.position = Vector3.MoveTowards(transform.position, p[id].transform.position, 0.5f);
				}
				else
				{
					// Final leg: on reaching cor the walk resets id to 0 and stops.
					float b = Vector3.Distance(transform.position, cor);
					transform.position = Vector3.MoveTowards(transform.position, cor, 0.5f);
					if (!(b > 0.01f))
					{
						id = 0;
						muveonce = false;
					}
				}
			}
			if (Attack)
			{
				// Splits g: even values 2 to 8 split evenly (g = 4 gives 2 and 2); otherwise
				// integer division gives x the larger half (g = 3 gives x 2, y 1; g = 10 gives 5
				// and 4; g = 0 gives 0 and 0).
				if (g == 2 || g == 4 || g == 6 || g == 8)
				{
					X.x = g / 2;
					X.y = g / 2;
				}
				else
				{
					X.x = (g + 1) / 2;
					X.y = (g - 1) / 2;
				}
				// Preview text only. Example: T 2, g 3 (X = 2,1), EnemyShield 3: 3 < 4 and 3 >= 2,
				// so health shows -(2+1+2-3) = -2 and shield -3.
				if (T > 1 || g > 1)
				{
					if (!(EnemyShield >= T + X.x))
					{
						if (!(EnemyShield >= X.x))
						{
							InterFEnemyH.text = "-" + (T + X.y);
							InterFEnemyS.text = "-" + EnemyShield;
						}
						else
						{
							InterFEnemyH.text = "-" + (T + X.y + X.x - EnemyShield);
							InterFEnemyS.text = "-" + EnemyShield;
						}
					}
					else
					{
						InterFEnemyS.text = "-" + (T + X.x);
						InterFEnemyH.text = "-" + X.y;
					}
				}
			}
			// Shows pending gains only once a counter has at least one linked pair, matching the >
			// 1 checks on release.
			if (one4)
			{
				if (Z > 1)
				{
					InterFPlayerH.text = "+" + Z;
					interPlayer.active = true;
				}
				if (O > 1)
				{
					InterFPlayerS.text = "+" + O;
					interPlayer.active = true;
				}
			}
			if (Turn)
			{
				ActiveM.text = string.Empty + Activeconst + "/" + Active;
				formul.text = "t+" + T + " g+" + g + " o+" + O + " z+" + Z;
				// Checked every fixed step of the turn, so any spend that brings Active to exactly
				// 0 hands over.
				if (Active == 0)
				{
					StartCoroutine_Auto(Game.EnamyTurn());
				}
				// No finger down: resolve whatever the last touch built and re-arm the
				// once-per-touch flags.
				if (Input.touchCount == 0)
				{
					if (one1)
					{
						one1 = false;
					}
					if (one4)
					{
						if (Muve)
						{
							Vector3 playerPos = gameObject.transform.position;
							Vector3 lastPos = points[points.Length - 1].transform.position;
							// The last point is moved onto the piece's position and its old
							// position becomes cor, where the walk ends.
							points[points.Length - 1].transform.position = playerPos;
							p = points;
							cor = lastPos;
							Kolo.active = true;
							muveonce = true;
							one2 = false;
							one3 = false;
							Muve = false;
							// A plain move scores g and T once each; an attack scores them double
							// in the loop below.
							if (!Attack)
							{
								if (g > 1)
								{
									Game.BroadcastMessage("ScoreAdd", g);
								}
								if (T > 1)
								{
									Game.BroadcastMessage("ScoreAdd", T);
								}
							}
						}
						else
						{
							if (Attack)
							{
								int r = 0;
								// Each linked enemy gets DamH with T and DamS with the split X,
								// and is deselected; in practice enemy holds one entry.
								while (r < enemy.Length)
								{
									if (T > 1)
									{
										enemy[r].BroadcastMessage("DamH", T);
										enemy[r].BroadcastMessage("Select", false);
										Game.BroadcastMessage("ScoreAdd", T * 2);
									}
									if (g > 1)
									{
										enemy[r].BroadcastMessage("DamS", X);
										enemy[r].BroadcastMessage("Select", false);
										Game.BroadcastMessage("ScoreAdd", g * 2);
									}
									r++;
								}
								// The spawned effect is given the chain and the first enemy;
								// points are only reset here when no gains follow.
								GameObject s = (GameObject)GameObject.Instantiate(ef, transform.position, transform.rotation);
								s.GetComponent<Effect>().p = points;
								s.GetComponent<Effect>().enemy = enemy[0];
								if (!Eff)
								{
									for (int x = 0; x < points.Length; x++)
									{
										points[x].BroadcastMessage("New");
									}
								}
								Attack = false;
							}
						}
						if (Eff)
						{
							if (O > 1)
							{
								// Gains at full scores the base amount and changes nothing;
								// otherwise double score, clamped. Example: Shield 3, Shieldconst
								// 5, O 4: 3+4 > 5, so "+2" shows and Shield becomes 5.
								if (Shield == Shieldconst)
								{
									Game.BroadcastMessage("ScoreAdd", O);
								}
								else
								{
									Game.BroadcastMessage("ScoreAdd", O * 2);
									if (Shield + O > Shieldconst)
									{
										S_Eff.text = "+" + (Shieldconst - Shield);
										S_Eff.gameObject.active = true;
										Shield = Shieldconst;
									}
									else
									{
										S_Eff.gameObject.active = true;
										S_Eff.text = "+" + O;
										Shield += O;
									}
								}
								interPlayer.active = false;
							}
							if (Z > 1)
							{
								if (Heall == Heallconst)
								{
									Game.BroadcastMessage("ScoreAdd", Z);
								}
								else
								{
									Game.BroadcastMessage("ScoreAdd", Z * 2);
									if (Heall + Z > Heallconst)
									{
										H_Eff.text = "+" + (Heallconst - Heall);
										H_Eff.gameObject.active = true;
										Heall = Heallconst;
									}
									else
									{
										H_Eff.gameObject.active = true;
										H_Eff.text = "+" + Z;
										Heall += Z;
									}
								}
								interPlayer.active = false;
							}
							// Each point is told New and Loot; without gains they also play the
							// Up-Down animation first.
							for (int y = 0; y < points.Length; y++)
							{
								points[y].BroadcastMessage("New");
								points[y].BroadcastMessage("Loot");
							}
						}
						else
						{
							for (int z = 0; z < points.Length; z++)
							{
								points[z].GetComponent<Animation>().Play("Up-Down");
								points[z].BroadcastMessage("New");
								points[z].BroadcastMessage("Loot");
							}
						}
						// Cleararr snapshots the chain before arr is cleared so every selected
						// point can still be deselected.
						Cleararr = (GameObject[])arr.ToBuiltin(typeof(GameObject));
						arr1.Clear();
						arr.Clear();
						wait = 0;
						for (int ar = 0; ar < Cleararr.Length; ar++)
						{
							Cleararr[ar].BroadcastMessage("Select", false);
						}
						// Charged before points is rebuilt from the now empty arr; swapping these
						// lines would charge nothing.
						Active -= points.Length;
						points = (GameObject[])arr.ToBuiltin(typeof(GameObject));
						Muve = false;
						one2 = false;
						one1 = false;
						one3 = false;
						target = null;
						enemy = (GameObject[])arr1.ToBuiltin(typeof(GameObject));
						Eff = false;
						one4 = false;
						InterFPlayerH.text = "+" + 0;
						InterFPlayerS.text = "+" + 0;
						InterFEnemyS.text = "-" + 0;
						InterFEnemyH.text = "-" + 0;
						interPlayer.active = false;
						T = 0;
						g = 0;
						Z = 0;
						O = 0;
						Face.active = false;
						Run = false;
					}
					if (onceshow1)
					{
						field.BroadcastMessage("Select", false);
						onceshow = false;
						onceshow1 = false;
						t = 0;
					}
					// Re-arms weapon and skill toggling, which is limited to one toggle per touch.
					if (onceweap)
					{
						onceweap = false;
					}
					if (onceskill)
					{
						onceskill = false;
					}
				}
				if (Input.touchCount == 1)
				{
					Touch touch = Input.touches[0];
					Ray ray = Camera.main.ScreenPointToRay(touch.position);
					RaycastHit hit;
					// Linked points must lie within 1.5 units of each other; a gap wider than that
					// cancels the whole chain and zeroes the counters.
					if (one3)
					{
						if (points.Length >= 2)
						{
							dist = Vector3.Distance(points[points.Length - 2].transform.position, points[points.Length - 1].transform.position);
							if (!(dist <= 1.5f))
							{
								Cleararr = (GameObject[])arr.ToBuiltin(typeof(GameObject));
								arr.Clear();
								arr1.Clear();
								for (int i = 0; i < Cleararr.Length; i++)
								{
									Cleararr[i].BroadcastMessage("Select", false);
								}
								points = (GameObject[])arr.ToBuiltin(typeof(GameObject));
								enemy = (GameObject[])arr1.ToBuiltin(typeof(GameObject));
								target = null;
								Attack = false;
								Muve = false;
								one1 = false;
								onceshow = false;
								one3 = false;
								one2 = false;
								Run = false;
								T = 0;
								g = 0;
								Z = 0;
								O = 0;
								Face.active = false;
								interPlayer.active = false;
							}
						}
					}
					// Touch input only counts while Mode is set and the ray hits within 100 units.
					if (Physics.Raycast(ray, out hit, 100) && Mode)
					{
						if (one3)
						{
							if (points.Length >= 1)
							{
								// Dragging back onto a Player or "null" tagged object cancels a
								// started chain.
								if (hit.collider.gameObject.tag == "Player" || hit.collider.gameObject.tag == "null")
								{
									Cleararr = (GameObject[])arr.ToBuiltin(typeof(GameObject));
									arr.Clear();
									arr1.Clear();
									for (int i = 0; i < Cleararr.Length; i++)
									{
										Cleararr[i].BroadcastMessage("Select", false);
									}
									points = (GameObject[])arr.ToBuiltin(typeof(GameObject));
									enemy = (GameObject[])arr1.ToBuiltin(typeof(GameObject));
									wait = 0;
									target = null;
									Attack = false;
									Muve = false;
									one1 = false;
									onceshow = false;
									one3 = false;
									one2 = false;
									Run = false;
									T = 0;
									g = 0;
									Z = 0;
									O = 0;
									Face.active = false;
									interPlayer.active = false;
								}
							}
						}
						if (points.Length < Active)
						{
							if (!one1)
							{
								// Touching this object arms chain building and drops any selected
								// weapon.
								if (hit.collider.gameObject == gameObject)
								{
									one1 = true;
									if (weap)
									{
										slot[0].gameObject.GetComponent<weapon>().Select.active = false;
										slot[1].GetComponent<weapon>().Select.active = false;
										weap = false;
										selslot = null;
									}
								}
								if (hit.collider.gameObject.tag == "button")
								{
									hit.collider.gameObject.BroadcastMessage("Button");
								}
								if (hit.collider.gameObject.tag == "enemy")
								{
									// Hovering an enemy with no weapon selected shows its DamLine
									// at once and sends Show after more than a second.
									if (!weap)
									{
										if (!onceshow1)
										{
											hit.collider.gameObject.GetComponent<Enemy>().DamLine.active = true;
											onceshow1 = true;
										}
										t += Time.deltaTime;
										if (!(t <= 1))
										{
											if (!onceshow)
											{
												hit.collider.gameObject.BroadcastMessage("Show");
												onceshow = true;
											}
										}
									}
								}
								if (hit.collider.gameObject.tag == "weapon")
								{
									// A weapon can be toggled only if Active covers its cost; a
									// second tap while one is selected deselects both slots.
									if (Active >= hit.collider.gameObject.GetComponent<weapon>().Active)
									{
										if (!onceweap)
										{
											if (weap)
											{
												slot[0].GetComponent<weapon>().Select.active = false;
												slot[1].GetComponent<weapon>().Select.active = false;
												selslot = null;
												weap = false;
											}
											else
											{
												weapon slotWeapon = hit.collider.gameObject.GetComponent<weapon>();
												slotWeapon.Select.active = true;
												if (!slotWeapon.Rune)
												{
													slotWeapon.damText.gameObject.active = true;
													slotWeapon.Sh.text = "-" + slotWeapon.DamS;
													slotWeapon.Hl.text = "-" + slotWeapon.DamH;
												}
												else
												{
													slotWeapon.damText.gameObject.active = false;
												}
												slotWeapon.Act.text = "-" + slotWeapon.Active;
												selslot = hit.collider.gameObject;
												weap = true;
											}
											onceweap = true;
										}
									}
								}
								// With a weapon selected, the next enemy or Point touched becomes
								// its target, the weapon fires and its cost is paid.
								if (weap)
								{
									if (hit.collider.gameObject.tag == "enemy" || hit.collider.gameObject.tag == "Point")
									{
										selslot.GetComponent<weapon>().target = hit.collider.gameObject;
										selslot.BroadcastMessage("Weapon");
										Active -= selslot.gameObject.GetComponent<weapon>().Active;
										slot[0].GetComponent<weapon>().Select.active = false;
										slot[1].GetComponent<weapon>().Select.active = false;
										weap = false;
										selslot = null;
									}
								}
								if (hit.collider.gameObject.tag == "skill")
								{
									if (!onceskill)
									{
										// Deselection always goes to skillslot[0], whichever slot
										// was picked.
										if (skill)
										{
											skillslot[0].BroadcastMessage("Active", false);
											skill = false;
										}
										else
										{
											selsskill = hit.collider.gameObject;
											selsskill.BroadcastMessage("Active", true);
											skill = true;
										}
										onceskill = true;
									}
								}
								// Fires only when Active covers skillCost; the cost is paid after
								// the Skill message is sent.
								if (skill && skillCost <= Active)
								{
									if (hit.collider.gameObject.tag == "enemy" || hit.collider.gameObject.tag == "Point")
									{
										selsskill.BroadcastMessage("Skill", hit.collider.gameObject);
										selsskill.BroadcastMessage("Active", false);
										Active -= skillCost;
										skill = false;
										onceskill = false;
									}
								}
							}
							else
							{
								if (!one3)
								{
									// The first Point after touching the piece starts the chain;
									// arr1 gets a null placeholder so enemy[0] can be tested
									// later.
									if (hit.collider.gameObject.tag == "Point")
									{
										target = hit.collider.gameObject;
										arr[arr.length] = hit.collider.gameObject;
										arr1[arr1.length] = null;
										hit.collider.gameObject.BroadcastMessage("Select", true);
										points = (GameObject[])arr.ToBuiltin(typeof(GameObject));
										enemy = (GameObject[])arr1.ToBuiltin(typeof(GameObject));
										Eff = true;
										one4 = true;
										Muve = true;
										one3 = true;
									}
								}
								else
								{
									// Chain extends only with an enemy or a Point named like the
									// current last one; other Points go to the branch further
									// below.
									if (hit.collider.gameObject.name == points[points.Length - 1].name || hit.collider.gameObject.tag == "enemy")
									{
										if (hit.collider.gameObject.tag == "enemy")
										{
											if (!(points[points.Length - 1] == hit.collider.gameObject))
											{
												// Only the first enemy is taken; it fills the
												// placeholder, turns the chain into an attack and
												// stops it being a move.
												if (enemy[0] == null)
												{
													arr1[arr1.length - 1] = hit.collider.gameObject;
													hit.collider.gameObject.BroadcastMessage("Select", true);
													enemy = (GameObject[])arr1.ToBuiltin(typeof(GameObject));
													EnemyShield = enemy[0].GetComponent<Enemy>().Shield;
													Face.transform.position = enemy[0].transform.position;
													Face.active = true;
													one4 = true;
													Attack = true;
													Muve = false;
													Eff = true;
													float enemyDist = Vector3.Distance(hit.collider.transform.position, points[points.Length - 1].transform.position);
													// An enemy more than 1.5 units from the last point
													// cancels the chain, including the attack just set
													// up.
													if (!(enemyDist <= 1.5f))
													{
														Cleararr = (GameObject[])arr.ToBuiltin(typeof(GameObject));
														arr.Clear();
														arr1.Clear();
														for (int i = 0; i < Cleararr.Length; i++)
														{
															Cleararr[i].BroadcastMessage("Select", false);
														}
														points = (GameObject[])arr.ToBuiltin(typeof(GameObject));
														enemy = (GameObject[])arr1.ToBuiltin(typeof(GameObject));
														target = null;
														Attack = false;
														Muve = false;
														one1 = false;
														onceshow = false;
														one3 = false;
														one2 = false;
														Run = false;
														T = 0;
														g = 0;
														Z = 0;
														O = 0;
														Face.active = false;
														interPlayer.active = false;
													}
												}
											}
										}
										else
										{
											if (hit.collider.gameObject.tag == "Point")
											{
												if (!(points[points.Length - 1] == hit.collider.gameObject))
												{
													if (points.Length < Active)
													{
														Debug.LogWarning("1");
														if (enemy[0] == null)
														{
															arr[arr.length] = hit.collider.gameObject;
															hit.collider.gameObject.BroadcastMessage("Select", true);
															Muve = true;
															points = (GameObject[])arr.ToBuiltin(typeof(GameObject));
															one4 = true;
															Eff = true;
															// This branch only runs when the new point's name
															// matches the previous last one, so both receive
															// Rune.
															if (points[points.Length - 1].name == points[points.Length - 2].name)
															{
																points[points.Length - 1].gameObject.BroadcastMessage("Rune");
																points[points.Length - 2].gameObject.BroadcastMessage("Rune");
															}
															// First link of a run adds 2 and each further link
															// 1: chain T, T, T gives T = 2 then 3.
															if (points[points.Length - 1].name == "T")
															{
																if (!Run)
																{
																	Run = true;
																	T += 2;
																}
																else
																{
																	T++;
																}
																formul.gameObject.GetComponent<Animation>().Play("Formula");
															}
															if (points[points.Length - 1].name == "g")
															{
																if (!Run)
																{
																	Run = true;
																	g += 2;
																}
																else
																{
																	g++;
																}
																formul.gameObject.GetComponent<Animation>().Play("Formula");
															}
															if (points[points.Length - 1].name == "Z")
															{
																if (!Run)
																{
																	Run = true;
																	Z += 2;
																}
																else
																{
																	Z++;
																}
																formul.gameObject.GetComponent<Animation>().Play("Formula");
															}
															if (points[points.Length - 1].name == "O")
															{
																if (!Run)
																{
																	Run = true;
																	O += 2;
																}
																else
																{
																	O++;
																}
																formul.gameObject.GetComponent<Animation>().Play("Formula");
															}
														}
													}
												}
											}
										}
									}
									else
									{
										if (hit.collider.gameObject.tag == "Point")
										{
											if (!(points[points.Length - 1] == hit.collider.gameObject))
											{
												// A differently named Point ends the current run, so
												// the next equal pair starts again at +2; it is
												// added only while budget remains.
												if (enemy[0] == null)
												{
													Run = false;
													if (points.Length < Active)
													{
														arr[arr.length] = hit.collider.gameObject;
														if (hit.collider.gameObject.tag != "Player")
														{
															hit.collider.gameObject.BroadcastMessage("Select", true);
														}
													}
													points = (GameObject[])arr.ToBuiltin(typeof(GameObject));
													Eff = true;
													one4 = true;
													Run = false;
												}
											}
										}
									}
								}
							}
						}
						else
						{
							if (one3)
							{
								if (hit.collider.gameObject.tag == "Player" || hit.collider.gameObject.tag == "null")
								{
									Cleararr = (GameObject[])arr.ToBuiltin(typeof(GameObject));
									arr.Clear();
									arr1.Clear();
									for (int i = 0; i < Cleararr.Length; i++)
									{
										Cleararr[i].BroadcastMessage("Select", false);
									}
									points = (GameObject[])arr.ToBuiltin(typeof(GameObject));
									enemy = (GameObject[])arr1.ToBuiltin(typeof(GameObject));
									wait = 0;
									target = null;
									Attack = false;
									Muve = false;
									one1 = false;
									onceshow = false;
									one3 = false;
									one2 = false;
									Run = false;
									T = 0;
									g = 0;
									Z = 0;
									O = 0;
									Face.active = false;
									interPlayer.active = false;
								}
							}
						}
					}
				}
			}
		}
	}
	
	/// <summary>
	/// Waits 0.3 s, then Shield absorbs first and any overflow hits Heall. Example: Shield 2, d 5:
	/// Shield -3, so "-2" shows on shield, "-3" on Heall, Heall drops 3 and Shield is clamped to 0.
	/// </summary>
	public virtual IEnumerator DamH(int d)
	{
		yield return new WaitForSeconds(0.3f);
		Cam.gameObject.GetComponent<Animation>().Play("Acion");
		if (Shield == 0)
		{
			DamEff.gameObject.active = true;
			DamEff.text = "-" + d;
			Heall -= d;
		}
		else
		{
			ShEff.gameObject.active = true;
			ShEff.text = "-" + d;
			Shield -= d;
			if (Shield < 0)
			{
				ShEff.text = "-" + (d + Shield);
				DamEff.gameObject.active = true;
				DamEff.text = "-" + -Shield;
				Heall += Shield;
			}
		}
		if (Shield < 0)
		{
			Shield = 0;
		}
		if (Heall <= 0)
		{
			StartCoroutine_Auto(DieEff());
		}
	}
	
	/// <summary>
	/// Waits 0.1 s; d.x reduces Shield (clamped at 0) only when Shield is above 0, and d.y hits
	/// Heall directly when at least 1. Example: Shield 1, d = (2,1): Shield 0, Heall -1.
	/// </summary>
	public virtual IEnumerator DamS(Vector2 d)
	{
		yield return new WaitForSeconds(0.1f);
		Cam.gameObject.GetComponent<Animation>().Play("Acion");
		if (Shield > 0)
		{
			ShEff.gameObject.active = true;
			ShEff.text = "-" + d.x;
			Shield = (int)(Shield - d.x);
			if (Shield < 0)
			{
				Shield = 0;
			}
		}
		if (!(d.y < 1))
		{
			Heall = (int)(Heall - d.y);
			DamEff.gameObject.active = true;
			DamEff.text = "-" + d.y;
		}
		if (Heall <= 0)
		{
			StartCoroutine_Auto(DieEff());
		}
	}
	
	/// <summary>
	/// Runs its body only while Die is false: plays the screen animation, stores xp from Game.Score
	/// and the "Xint" multiplier, waits 0.4 s and loads Home.
	/// </summary>
	public virtual IEnumerator DieEff()
	{
		if (!Die)
		{
			Game.Scr.GetComponent<Animation>().Play("Screen");
			int x = PlayerPrefs.GetInt("Xint");
			PlayerPrefs.SetInt("xp", (int)(Game.Score / 2 * x));
			yield return new WaitForSeconds(0.4f);
			Application.LoadLevel("Home");
			// Die is set only after the load call, so FixedUpdate keeps running during the 0.4 s
			// wait.
			Die = true;
		}
	}
	
	public virtual void  Main()
	{
		
	}
}
