/*
 * Spawns a random car prefab at random intervals and moves it from a start offset to an end offset
 * at constant speed with its tweener. It plays a sound on spawn and destroys the car on arrival.
 * Pausing freezes the spawn timer. Each moving car's tweener joins a shared pausable set while it
 * travels, so it pauses too.
 */
using Cysharp.Threading.Tasks;
using HeavisideCreations;
using HeavisideCreations.Sound;
using HeavisideCreations.Time;
using HeavisideCreations.Tween;
using System;
using UnityEngine;
using Random = UnityEngine.Random;

namespace Fensalix.Bg
{
	internal class CarController : PausableBehaviour
	{
		[SerializeField] private Vector3 m_CarStartPosition = default;
		[SerializeField] private Vector3 m_CarEndPosition = default;
		[SerializeField] private float m_CarSpeedMps = 1f;
		/// <summary>
		/// x and y are the minimum and maximum seconds between spawns, passed to Random.Range.
		/// </summary>
		[SerializeField] private Vector2 m_CarPopTimeRange = default;
		[SerializeField] private GameObject[] m_PrefabList = default;

		private float m_RePopTimer = 0f;

		private CompositePausables m_Pausables = new CompositePausables();
		private ISoundPlayer m_SoundPlayer;
		private Transform m_Transform;

		private void SetRePopTimer()
		{
			m_RePopTimer = Random.Range( m_CarPopTimeRange.x, m_CarPopTimeRange.y );
		}

		private void Awake()
		{
			m_Transform = transform;
			IPausableExtensions.Subscribe( this, m_Pausables );
		}

		private void Start()
		{
			SetRePopTimer();
		}

		private void Update()
		{
			if (IsPausing.Value)
			{
				return;
			}

			// The timer is reset only after a spawn, so if the range ever yields zero or less, no
			// further spawns happen.
			if (0 < m_RePopTimer)
			{
				m_RePopTimer -= Time.deltaTime;

				if (0 >= m_RePopTimer)
				{
					int prefabIndex = Random.Range( 0, m_PrefabList.Length );
					GameObject target = Instantiate( m_PrefabList[ prefabIndex ], m_Transform.position + m_CarStartPosition, Quaternion.LookRotation( m_CarEndPosition - m_CarStartPosition, Vector3.up ), m_Transform );

					PositionTweener positionTweener = target.GetComponent<PositionTweener>();
					m_SoundPlayer ??= ServiceLocator.Resolve<ISoundPlayer>();
					m_SoundPlayer.PlaySe( "Common/car" );
					IDisposable disposable = m_Pausables.Add( positionTweener );

					UniTask.Void( async token =>
					{
						// Duration is distance over speed: from (0,0,0) to (0,0,20) at 5 m/s takes
						// 4 seconds.
						await positionTweener.StartTransition( m_CarEndPosition, false, (m_CarEndPosition - m_CarStartPosition).magnitude / m_CarSpeedMps, token:token );
						disposable.Dispose();
						Destroy( target );
					}, CancellationTokenOnDestroy );

					SetRePopTimer();
				}
			}
		}
	}
}
