/*
 * Debug scene that loads Cafe additively, sets the coffee camera field of view, and drives a
 * dripper through its brew animation from public methods. StartTest runs four 5-second phases,
 * feeding each setter a rate from 0 to 1 every frame, then disposes its own update subscription.
 * StartTempTest runs only a foam phase, and SwitchConvection toggles convection independently.
 */
using HeavisideCreations;
using System;
using System.Collections.Generic;
using UniRx;
using UnityEngine;
using UnityEngine.UI;
using Fensalix.Debug;
using Fensalix.Prop;
using HeavisideCreations.Graphics.Camera;

namespace Fensalix.Coffee.Test
{
	/// <summary>
	/// Runs before scripts at the default execution order.
	/// </summary>
	[DefaultExecutionOrder( -2 )]
	sealed class BrewAnimationTest : DebugSceneStarter
	{
		[SerializeField] private Text m_StateText = default;
		[SerializeField] private GameObject m_DripperObject = default;
		[SerializeField] private GameObject m_CoffeePowderObject = default;

		private IDripper m_Dripper = default;

		private bool m_isConvecting = default;
		
		public override IEnumerable<string> AdditiveScene => new string[] { "Cafe" };

		protected override void OnInitializing()
		{
			base.OnInitializing();
			ServiceLocator.Resolve<ICamera>().ChangeFov( Day.CameraUtil.GetCameraFov( Day.CameraUtil.CameraFov.Coffee ) );
			m_Dripper = m_DripperObject.GetComponent<IDripper>();
			
			m_Dripper.SetPowder( true );
			m_Dripper.SetIsConvecting( m_isConvecting );
		}

		public void StartTest()
		{
			m_Dripper.SetIsConvecting( true );
			CompositeDisposable disposables = new CompositeDisposable();
			float tick = 0f;
			Observable.EveryUpdate().Subscribe( _ =>
			{
				tick += Time.deltaTime;
				if( tick <= 5f )
				{
					m_StateText.text = $"Default -> Bulge";
					m_Dripper.SetInflationRateBeforePreInfusion( tick / 5f );
				}
				else if( tick <= 10f )
				{
					m_StateText.text = $"Bulge -> Wet";
					// tick/5 - 1 rescales 5–10 s to 0–1; at tick 7.5 the rate is 0.5.
					m_Dripper.SetInflationRateAfterPreInfusion( (tick / 5f) - 1f );
				}
				else if( tick <= 15f )
				{
					// Convection is turned off on every frame of this phase, not just once.
					m_Dripper.SetIsConvecting( false );
					m_StateText.text = $"Wet -> Foam";
					m_Dripper.SetFoamRate( (tick / 5f) - 2f );
				}
				else if( tick <= 20f )
				{
					m_StateText.text = $"Foam -> Deflate";
					m_Dripper.SetDeflationRate( (tick / 5f) - 3f );
				}
				else
				{
					m_StateText.text = $"Finished";
					m_Dripper.SetFoamRate( 1f );
					// Disposing the composite from inside its own callback ends the subscription,
					// so this branch runs only once.
					disposables.Dispose();
				}
			} ).AddTo( disposables );
		}
		
		public void SwitchConvection()
		{
			m_isConvecting = !m_isConvecting;
			m_Dripper.SetIsConvecting( m_isConvecting );
		}

		public void StartTempTest()
		{
			CompositeDisposable disposables = new CompositeDisposable();
			float tick = 0f;
			Observable.EveryUpdate().Subscribe( _ =>
			{
				tick += Time.deltaTime;
				if( tick <= 5f )
				{
					m_StateText.text = $"Wet/Foam -> Deflate";
					m_Dripper.SetFoamRate( tick / 5f );
				}
				else
				{
					m_StateText.text = $"Finished";
					m_Dripper.SetFoamRate( 1f );
					disposables.Dispose();
				}
			} ).AddTo( disposables );
		}
	}
}
