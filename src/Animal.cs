using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// An animal with its abilities on itself and its children, in hierarchy order.
/// </summary>
public class Animal : MonoBehaviour
{
	public List<Ability> abilities;
	public Rigidbody rb;
	public Animator animator;
	public AudioSource audioSource;
	public int side;
	public float size = 1f;
	
	protected virtual void Awake()
	{
		abilities = new List<Ability>(GetComponentsInChildren<Ability>(true));
		rb = GetComponent<Rigidbody>();
		animator = GetComponentInChildren<Animator>(true);
		audioSource = GetComponent<AudioSource>();
	}
	
	public T GetAbility<T>() where T : class
	{
		return abilities.OfType<T>().FirstOrDefault();
	}
}
