/*
 * Scores an aerobatic race. An ordered array of figure entries is stepped through by
 * gatePassCounter, and each frame Update samples the airplane's attitude and local angular
 * velocity and passes the current entry to Figure. Flown figures are small state machines kept in
 * figureStatus, plus rollStatus for the shared half roll. They return OK while in progress and WIN
 * or FAIL once decided, and CheckFigure then advances the counter and applies Win or Fail. Gate
 * entries are advanced instead by Next, which reads the gates' tags and WinGate.win. Fail adds a
 * 25 second time penalty, and the FINISH entry stops the timer and freezes the game once the
 * airplane rests on the ground.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class Track : MonoBehaviour {
	
	//GameObject's
	public GameObject gate1, gate2;
	Transform airplane;
	
	//levels
	public figure[] figures;

	//figure controll
	[System.NonSerialized] public static figure figureActive;
	/// <summary>
	/// Static, rewritten by the state machines each frame to name the part of the current figure
	/// now expected (BIG, MID, SMALL, STOP, ROLL_L, ROLL_R or NOTHING).
	/// </summary>
	[System.NonSerialized] public static subFigureEnum subFigure;
	/// <summary>
	/// Index of the current entry in figures; only ever incremented, by Next for gates and by
	/// CheckFigure for flown figures.
	/// </summary>
	int gatePassCounter;
	/// <summary>
	/// Equals figures.Length after Start; angular velocity is no longer sampled once the counter
	/// reaches it.
	/// </summary>
	int gatePassFinish;
	int score;
	
	//figure status
	int figureStatus, rollStatus, loopStatus;

	/// <summary>
	/// Angular velocity in the airplane's own axes, refreshed in Update; PositiveLoop, LeftRoll and
	/// FlyStraight read it, so they reflect only the latest sample.
	/// </summary>
	Vector3 localAngularVelocity;
	
	//timer
	[System.NonSerialized] public static float timer;
	/// <summary>
	/// Time.time at the first yellow gate; Fail moves it 25 seconds earlier so the running timer
	/// includes the penalty.
	/// </summary>
	float startTime;
	/// <summary>
	/// Result of the last decided gate or figure: true after Win, false after Fail.
	/// </summary>
	[System.NonSerialized] public static bool success;
	/// <summary>
	/// True before StartRace and again from the FINISH entry on, freezing timer at its last value.
	/// </summary>
	bool stopTime;
	[System.NonSerialized] public static bool finishFlag;
	/// <summary>
	/// Accumulated penalty seconds, 25 per Fail; two failures give 50, matching the 50 seconds
	/// added to timer.
	/// </summary>
	[System.NonSerialized] public static int penal;
	
	/// <summary>
	/// Airplane's right vector captured when PLoop reaches vertical; compared later to detect a
	/// half roll.
	/// </summary>
	Vector3 rightAtVertical;
	
	/// <summary>
	/// Time.timeScale persists across scene loads, so resetting it here undoes the freeze that
	/// FINISH applies.
	/// </summary>
	public virtual void  Awake() {
		figureActive =  figures[0];
		Time.timeScale = 1;
	}
	
	public virtual void  Start() {
		// Depends on AirplaneChooser.airplane already being set when this Start runs.
		airplane =  AirplaneChooser.airplane.transform;
		timer = 0;
		gatePassFinish = figures.Length;
		stopTime = true;
		finishFlag = false;
		penal = 0;
	}
	
	public virtual void  Update() {
		
		// The guard keeps the counter-based work inside the array while entries remain.
		if(gatePassCounter< gatePassFinish)
			localAngularVelocity = airplane.transform.InverseTransformDirection(airplane.rigidbody.angularVelocity);
		
		// timer stops advancing on a crash but keeps its value.
		if(!stopTime && !Global.crashFlag)
			timer = Time.time - startTime;
		
		// A crash halts all figure evaluation, leaving figureStatus wherever it was.
		if(!Global.crashFlag)
		{
			// Re-read every frame because Next or CheckFigure may have advanced the counter since
			// the last frame.
			figureActive = figures[gatePassCounter];
			Figure(figureActive);
		}

	}
	
	/// <summary>
	/// Yellow and red gates alternate. Passing the gate that matches the current entry disarms it,
	/// arms the other with "Next", advances the counter and scores via WinGate.win. A "Pass" on the
	/// wrong gate just re-arms it as "Next".
	/// </summary>
	public virtual void  Next() {
		if(gate1.CompareTag("Pass"))
		{
			if(figures[gatePassCounter].Equals(figure.YELLOW_GATE))
			{
				gate2.tag = "Next";
				gate1.tag = "Untagged";
				// Only the first entry starts the clock, so the timer begins at the opening yellow
				// gate.
				if(gatePassCounter == 0)
					StartRace();
				
				gatePassCounter++;
				// WinGate.win decides whether the gate counts as passed cleanly; it is cleared at
				// the end of every call.
				if(!WinGate.win)
					Fail();
				else
					Win();
			}
			else
				gate1.tag = "Next";
		}
		
		if(gate2.CompareTag("Pass"))
		{
			if(figures[gatePassCounter].Equals(figure.RED_GATE))
			{
				gate1.tag = "Next";
				gate2.tag = "Untagged";
				gatePassCounter++;
				
				if(!WinGate.win)
					Fail();
				else
					Win();
			}
			else
				gate2.tag = "Next";
		}
		// Cleared even when no gate matched, so a flag from one call never carries into the next.
		WinGate.win = false;
	}
	
	public virtual void  StartRace() {
		startTime = Time.time;
		stopTime = false;
	}
	
	/// <summary>
	/// Resets both state machines so the next figure starts from stage 0.
	/// </summary>
	public virtual void  Fail() {
		figureStatus = 0;
		rollStatus = 0;
		success = false;
		// Lowering startTime by 25 makes timer = Time.time - startTime grow by 25 seconds at once.
		startTime -= 25;
		penal += 25;
	}
	
	/// <summary>
	/// rollStatus is not touched here; HalfRollToForward zeroes it itself whenever it returns WIN.
	/// </summary>
	public virtual void  Win() {
		figureStatus = 0;
		success = true;
	}
	
	/// <summary>
	/// OK means still in progress and changes nothing; WIN and FAIL both move on to the next entry,
	/// so a failed figure is never retried.
	/// </summary>
	public virtual void  CheckFigure(figureSuccess value) {
		if(value!=  figureSuccess.OK)
		{
			gatePassCounter++;
			if(value ==  figureSuccess.FAIL)
				Fail();
			else
				Win();
		}
	}
	
	public virtual void  Figure(figure currentFigure) {
		switch (currentFigure) {
		// Returns before any subFigure assignment, so subFigure keeps its previous value.
		case figure.START:
			return;
		case figure.NOTHING:
			subFigure = subFigureEnum.NOTHING;
			break;
		case figure.FINISH:
			// The clock stops as soon as FINISH becomes current, before landing.
			stopTime = true;
			if(OnGround.triggered){
				// Below 0.1 units per second counts as stopped; timeScale 0 then freezes the game
				// until Awake resets it.
				if(airplane.rigidbody.velocity.magnitude<0.1f)
				{
					finishFlag = true;
					Time.timeScale = 0;
				}
			}
			if(OnGround.triggered)
				subFigure = subFigureEnum.BIG;
			else
				subFigure = subFigureEnum.NOTHING;
			break;
		case figure.LOOP:
			CheckFigure(Loop());
			break;
		case figure.ROLL_L:
			CheckFigure(RollLeft());
			break;
		case figure.ROLL_R:
			CheckFigure(RollRight());
			break;
		case figure.P_LOOP:
			CheckFigure(PLoop());
			break;
		case figure.HUMMERHEAD:
			CheckFigure(HummerHead());
			break;
		case figure.IMMELMAN:
			CheckFigure(Immelman());
			break;
		case figure.CUBAN_8:
			CheckFigure(Cuban8());
			break;
		case figure.HALF_CUBAN_8:
			CheckFigure(HalfCuban8());
			break;
		case figure.HUMPTY_DUMPTY:
			CheckFigure(HumptyDumpty());
			break;
		case figure.YELLOW_GATE:
			subFigure = subFigureEnum.NOTHING;
			break;
		case figure.RED_GATE:
			subFigure = subFigureEnum.NOTHING;
			break;
		}
	}
	
	//ROLL
	public virtual bool Roll() {
		// This local hides the static success field; the method changes only rollStatus.
		bool success = false;
		
		// Tracks a full roll: level, banked, inverted, banked, level. Returns true once, then
		// restarts at 0. Leaving the expected band for the previous stage drops back to 0.
		switch (rollStatus) {
		case 0:
			if(Forward())
				rollStatus++;
			break;
		case 1:
			if(Left() || Right())
				rollStatus++;
			else if(!Forward())
				rollStatus = 0;
			break;
		case 2:
			if(Backward())
				rollStatus++;
			else if(!Left() && !Right())
				rollStatus = 0;
			break;
		case 3:
			if(Left() || Right())
				rollStatus++;
			else if(!Backward())
				rollStatus = 0;
			break;
		case 4:
			if(Forward()){
				rollStatus = 0;
				success = true;
			}
			else if(!Left() && !Right())
				rollStatus = 0;
			break;
		}
		return success;
	}
	
	/// <summary>
	/// Shared half roll from inverted to upright, keyed on rollStatus. Stage 0 waits for Backward.
	/// Banking Left moves to 2 and banking Right to 3. Returns WIN on reaching Forward and FAIL on
	/// the wrong roll direction, zeroing rollStatus either way.
	/// </summary>
	public virtual figureSuccess HalfRollToForward() {
		figureSuccess succ = figureSuccess.OK;
		subFigure = subFigureEnum.ROLL_R;
		
		switch (rollStatus) {
		case 0:
			if(Backward())
				rollStatus++;
			break;
		case 1:
			if(Left())
				rollStatus++;
			else if(Right())
				rollStatus+=2;
			break;
		// After a left bank, any positive local z rate, which LeftRoll treats as rolling left,
		// fails.
		case 2:
			if(LeftRoll())
			{
				succ = figureSuccess.FAIL;
				rollStatus = 0;
			}
			else if(Forward())
			{
				succ = figureSuccess.WIN;
				rollStatus = 0;
			}
			break;
		// After a right bank, the roll must stay LeftRoll; a zero or negative rate fails.
		case 3:
			if(!LeftRoll())
			{
				succ = figureSuccess.FAIL;
				rollStatus = 0;
			}
			else if(Forward())
			{
				succ = figureSuccess.WIN;
				rollStatus = 0;
			}
			break;
		}
		return succ;
	}
	
	//ROLL LEFT
	public virtual figureSuccess RollLeft() {
		figureSuccess succ = figureSuccess.OK;
		
		// Stages: upright, left bank, inverted, right bank, upright. In stages 0–2 the check runs
		// after the advance, so the stage advances only on a frame that still shows LeftRoll. If
		// the roll stops, it silently restarts at 0.
		switch (figureStatus) {
		case 0:
			subFigure = subFigureEnum.ROLL_L;
			if(Forward())
				figureStatus++;
			if(!LeftRoll())
				figureStatus = 0;
			break;
		case 1:
			subFigure = subFigureEnum.ROLL_L;
			if(Left())
				figureStatus++;
			if(!LeftRoll())
				figureStatus = 0;
			break;
		case 2:
			subFigure = subFigureEnum.ROLL_L;
			if(Backward())
				figureStatus++;
			if(!LeftRoll())
				figureStatus = 0;
			break;
		// From stage 3 on, stopping the roll is a FAIL rather than a restart.
		case 3:
			subFigure = subFigureEnum.ROLL_L;
			if(Right())
				figureStatus++;
			if(!LeftRoll())
				succ = figureSuccess.FAIL;
			break;
		case 4:
			subFigure = subFigureEnum.ROLL_L;
			if(!LeftRoll())
				succ = figureSuccess.FAIL;
			// Assigned after the FAIL check, so reaching Forward wins even on a frame without
			// LeftRoll.
			if(Forward())
				succ = figureSuccess.WIN;
			break;
		}
		
		return succ;
	}
	
	//ROLL RIGHT
	public virtual figureSuccess RollRight() {
		figureSuccess succ = figureSuccess.OK;
		
		// Mirror of RollLeft with the bank order reversed; here LeftRoll being true resets or
		// fails.
		switch (figureStatus) {
		case 0:
			subFigure = subFigureEnum.ROLL_R;
			if(Forward())
				figureStatus++;
			if(LeftRoll())
				figureStatus = 0;
			break;
		case 1:
			subFigure = subFigureEnum.ROLL_R;
			if(Right())
				figureStatus++;
			if(LeftRoll())
				figureStatus = 0;
			break;
		case 2:
			subFigure = subFigureEnum.ROLL_R;
			if(Backward())
				figureStatus++;
			if(LeftRoll())
				figureStatus = 0;
			break;
		case 3:
			subFigure = subFigureEnum.ROLL_R;
			if(Left())
				figureStatus++;
			if(LeftRoll())
				succ = figureSuccess.FAIL;
			break;
		case 4:
			subFigure = subFigureEnum.ROLL_R;
			if(LeftRoll())
				succ = figureSuccess.FAIL;
			
			if(Forward())
				succ = figureSuccess.WIN;
			break;
		}
		return succ;
	}
	
	//LOOP
	public virtual figureSuccess Loop() {
		figureSuccess succ = figureSuccess.OK;
		
		// Nine stages of pitch bands: level, rise, vertical, rise, level (inverted), dive,
		// vertical dive, dive, level. Before vertical is reached, losing nose-up rotation restarts
		// at 0; afterwards it fails.
		switch (figureStatus) {
		case 0:
			//HORIZONTAL
			subFigure = subFigureEnum.BIG;
			if(Horizontal())
				figureStatus++;
			
			if(!PositiveLoop())
				figureStatus = 0;
			
			break;
		case 1:
			//RISE
			subFigure = subFigureEnum.BIG;
			if(Rise())
				figureStatus++;
			
			if(!PositiveLoop())
				figureStatus = 0;
			break;
		case 2:
			//VERTICAL RISE
			subFigure = subFigureEnum.BIG;
			if(VerticalRise())
				figureStatus++;
			
			if(!PositiveLoop())
				succ = figureSuccess.FAIL;
			
			break;
		case 3:
			//RISE
			subFigure = subFigureEnum.BIG;
			if(Rise())
				figureStatus++;
			
			if(!PositiveLoop())
				succ = figureSuccess.FAIL;
			
			break;
		case 4:
			//HORIZONTAL
			subFigure = subFigureEnum.BIG;
			if(Horizontal())
				figureStatus++;
			
			if(!PositiveLoop())
				succ = figureSuccess.FAIL;
			
			break;
		case 5:
			//DIVE
			subFigure = subFigureEnum.BIG;
			if(Dive())
				figureStatus++;
			
			if(!PositiveLoop())
				succ = figureSuccess.FAIL;
			
			break;
		case 6:
			//VERTICAL DIVE
			subFigure = subFigureEnum.BIG;
			if(VerticalDive())
				figureStatus++;
			
			if(!PositiveLoop())
				succ = figureSuccess.FAIL;
			break;
		case 7:
			//DIVE
			subFigure = subFigureEnum.BIG;
			if(Dive())
				figureStatus++;
			
			if(!PositiveLoop())
				succ = figureSuccess.FAIL;
			break;
		case 8:
			//HORIZONTAL - win, continue with loop
			subFigure = subFigureEnum.BIG;
			if(Horizontal())
			{
				figureStatus = 0;
				succ = figureSuccess.WIN;
			}
			// Checked after the WIN assignment, so a frame without PositiveLoop turns a win into
			// FAIL.
			if(!PositiveLoop())
				succ = figureSuccess.FAIL;
			
			break;
		}
		return succ;
	}
	
	//IMMELMAN
	public virtual figureSuccess Immelman() {
		figureSuccess succ = figureSuccess.OK;
		
		// Half loop up to inverted level, then half roll upright; MID and SMALL mark the top of
		// the loop.
		switch (figureStatus) {
		case 0:
			//HORIZONTAL
			subFigure = subFigureEnum.BIG;
			if(Horizontal())
				figureStatus++;
			
			if(!PositiveLoop())
				figureStatus = 0;
			
			break;
		case 1:
			//RISE
			subFigure = subFigureEnum.BIG;
			if(Rise())
				figureStatus++;
			
			if(!PositiveLoop())
				figureStatus = 0;
			break;
		case 2:
			//VERTICAL RISE
			subFigure = subFigureEnum.BIG;
			if(VerticalRise())
				figureStatus++;
			
			if(!PositiveLoop())
				succ = figureSuccess.FAIL;
			break;
		case 3:
			//RISE
			subFigure = subFigureEnum.MID;
			if(Rise())
				figureStatus++;
			
			if(!PositiveLoop())
				succ = figureSuccess.FAIL;
			break;
		case 4:
			//HORIZONTAL
			subFigure = subFigureEnum.SMALL;
			// Requires level pitch while inverted, which is where the half roll's stage 0 starts.
			if(Horizontal() && Backward())
				figureStatus++;
			
			if(!PositiveLoop())
				succ = figureSuccess.FAIL;
			break;
		case 5:
			subFigure = subFigureEnum.ROLL_R;
			// The roll is delegated to rollStatus while figureStatus stays 5; leaving the level
			// band fails even mid-roll.
			figureSuccess rollResult = HalfRollToForward();
			if(rollResult == figureSuccess.WIN)
				succ = figureSuccess.WIN;
			else if (rollResult==figureSuccess.FAIL 
			         || !Horizontal())
				succ = figureSuccess.FAIL;
			break;
		}
		return succ;
	}
	
	//HALF CUBAN 8
	public virtual figureSuccess HalfCuban8() {
		figureSuccess succ = figureSuccess.OK;
		
		// Five-eighths loop into an inverted dive, then a half roll that must stay within the dive
		// band.
		switch (figureStatus) {
		case 0:
			//HORIZONTAL
			subFigure = subFigureEnum.BIG;
			if(Horizontal())
				figureStatus++;
			
			if(!PositiveLoop())
				figureStatus = 0;
			
			break;
		case 1:
			//RISE
			subFigure = subFigureEnum.BIG;
			if(Rise())
				figureStatus++;
			
			if(!PositiveLoop())
				figureStatus = 0;
			break;
		case 2:
			//VERTICAL RISE
			subFigure = subFigureEnum.BIG;
			if(VerticalRise())
				figureStatus++;
			
			if(!PositiveLoop())
				succ = figureSuccess.FAIL;
			break;
		case 3:
			//RISE
			subFigure = subFigureEnum.BIG;
			if(Rise())
				figureStatus++;
			
			if(!PositiveLoop())
				succ = figureSuccess.FAIL;
			break;
		case 4:
			//HORIZONTAL
			subFigure = subFigureEnum.MID;
			if(Horizontal())
				figureStatus++;
			
			if(!PositiveLoop())
				succ = figureSuccess.FAIL;
			break;
		case 5:
			//DIVE
			subFigure = subFigureEnum.SMALL;
			if(Dive() && Backward())
				figureStatus++;
			
			if(!PositiveLoop())
				succ = figureSuccess.FAIL;
			break;
		case 6:
			subFigure = subFigureEnum.ROLL_R;
			figureSuccess rollResult = HalfRollToForward();
			if(rollResult == figureSuccess.WIN)
				succ = figureSuccess.WIN;
			else if (rollResult==figureSuccess.FAIL 
			         || !Dive())
				succ = figureSuccess.FAIL;
			break;
		}
		return succ;
	}
	
	//HUMPTY DUMPTY
	public virtual IEnumerator HumptyDumptyHelper() {
		// Advances only if figureStatus is still 4 after two seconds, so a reset during the wait
		// leaves the figure restarted.
		yield return new WaitForSeconds(2.0f);
		if(figureStatus == 4)
			figureStatus++;
	}
	
	public virtual figureSuccess HumptyDumpty() {
		figureSuccess succ = figureSuccess.OK;
		
		switch (figureStatus) {
		case 0:
			//HORIZONTAL
			subFigure = subFigureEnum.BIG;
			if(Horizontal())
				figureStatus++;
			
			if(!PositiveLoop())
				figureStatus = 0;
			
			break;
		case 1:
			//RISE
			subFigure = subFigureEnum.MID;
			if(Rise())
				figureStatus++;
			
			if(!PositiveLoop())
				figureStatus = 0;
			break;
		case 2:
			//VERTICAL RISE
			subFigure = subFigureEnum.SMALL;
			if(VerticalRise())
				figureStatus++;
			
			if(!PositiveLoop())
				figureStatus = 0;
			break;
		case 3:
			//VERTICAL RISE
			subFigure = subFigureEnum.SMALL;
			// Still climbing starts the two second hold timed by HumptyDumptyHelper; stage 4 holds
			// while the nose stays in the rise or vertical bands.
			if(!VerticalRise() && !Rise())
				figureStatus = 0;
			else
			{
				StartCoroutine(HumptyDumptyHelper());
				figureStatus++;
			}
			
			break;
		case 4:
			//WAIT
			subFigure = subFigureEnum.STOP;
			// Dropping out of both climb bands during the hold restarts the figure; the pending
			// coroutine then finds a status other than 4.
			if(!VerticalRise() && !Rise())
				figureStatus = 0;
			break;
		case 5:
			//RISE	
			subFigure = subFigureEnum.BIG;
			if(Rise())
				figureStatus++;
			
			if(!VerticalRise() && !Rise())
				figureStatus = 0;
			break;
		case 6:
			//HORIZONTAL
			subFigure = subFigureEnum.BIG;
			if(Horizontal())
				figureStatus++;
			
			if(!PositiveLoop())
				succ = figureSuccess.FAIL;
			break;
		case 7:
			//DIVE
			subFigure = subFigureEnum.MID;
			if(Dive())
				figureStatus++;
			
			if(!PositiveLoop())
				succ = figureSuccess.FAIL;
			break;
		case 8:
			
			subFigure = subFigureEnum.ROLL_R;
			// A vertical dive is accepted alongside a dive while rolling out.
			figureSuccess rollResult = HalfRollToForward();
			if(rollResult == figureSuccess.WIN)
				succ = figureSuccess.WIN;
			else if ((!Dive() && !VerticalDive()) || rollResult==figureSuccess.FAIL)
				succ = figureSuccess.FAIL;
			break;
			
		}
		return succ;
	}
	
	//HUMMERHEAD
	public virtual figureSuccess HummerHead() {
		figureSuccess succ = figureSuccess.OK;
		
		// Climb to vertical, hold until NewControls.stallingFlag reports a stall, then win on
		// returning to level. No stage returns FAIL; losing attitude before stage 5 restarts at 0.
		switch (figureStatus) {
		case 0:
			//HORIZONTAL
			subFigure = subFigureEnum.BIG;
			if(Horizontal())
				figureStatus++;
			
			if(!PositiveLoop())
				figureStatus = 0;
			
			break;
		case 1:
			//RISE
			subFigure = subFigureEnum.MID;
			if(Rise())
				figureStatus++;
			
			if(!PositiveLoop())
				figureStatus = 0;
			break;
		case 2:
			//VERTICAL RISE
			subFigure = subFigureEnum.SMALL;
			if(VerticalRise())
				figureStatus++;
			
			if(!PositiveLoop())
				figureStatus = 0;
			break;
		case 3:
			subFigure = subFigureEnum.SMALL;
			if(!VerticalRise() && !Rise())
				figureStatus = 0;
			else
				figureStatus++;
			break;
		case 4:
			//WAIT
			subFigure = subFigureEnum.STOP;
			if(!VerticalRise() && !Rise())
				figureStatus = 0;
			else if(NewControls.stallingFlag)
				figureStatus++;
			break;
		case 5:
			//WIN
			subFigure = subFigureEnum.NOTHING;
			// subFigure NOTHING while waiting for level flight to complete the figure.
			if(Horizontal())
				succ = figureSuccess.WIN;
			break;
		}
		return succ;
	}
	
	//P-LOOP
	public virtual figureSuccess PLoop() {
		figureSuccess succ = figureSuccess.OK;
		
		switch (figureStatus) {
		case 0:
			//HORIZONTAL
			subFigure = subFigureEnum.BIG;
			if(Horizontal())
				figureStatus++;
			
			if(!PositiveLoop())
				figureStatus = 0;
			
			break;
		case 1:
			//RISE
			subFigure = subFigureEnum.MID;
			if(Rise())
				figureStatus++;
			
			if(!PositiveLoop())
				figureStatus = 0;
			break;
		case 2:
			//VERTICAL RISE
			subFigure = subFigureEnum.SMALL;
			if(VerticalRise())
				figureStatus++;
			
			if(!PositiveLoop())
				figureStatus = 0;
			break;
		case 3:
			//VERTICAL RISE
			subFigure = subFigureEnum.SMALL;
			if(!VerticalRise() && !Rise())
				figureStatus = 0;
			else
			{
				// Stored once on entering stage 4 as the reference for the roll check.
				rightAtVertical = airplane.transform.right;
				figureStatus++;
			}
			
			break;
		case 4:
			subFigure = subFigureEnum.ROLL_L;
			// Vector3.Angle gives 0–180 degrees, so above 160 means the wing has turned nearly
			// half around while still climbing.
			if(!VerticalRise() && !Rise())
				succ = figureSuccess.FAIL;
			
			else if(Mathf.Abs(Vector3.Angle(rightAtVertical, airplane.transform.right))>160)	
				figureStatus++;
			
			break;
			
		case 5:
			//VERTICAL RISE
			subFigure = subFigureEnum.BIG;
			if(VerticalRise())
				figureStatus++;
			else
				succ = figureSuccess.FAIL;
			
			subFigure = subFigureEnum.BIG;
			if(Rise())
				figureStatus++;
			
			if(!PositiveLoop())
				succ = figureSuccess.FAIL;
			break;
		case 6:
			//RISE
			subFigure = subFigureEnum.BIG;
			if(Rise())
				figureStatus++;
			
			if(!PositiveLoop())
				succ = figureSuccess.FAIL;
			break;
		case 7:
			//HORIZONTAL
			subFigure = subFigureEnum.BIG;
			if(Horizontal())
				figureStatus++;
			
			if(!PositiveLoop())
				succ = figureSuccess.FAIL;
			
			break;
		case 8:
			//DIVE
			subFigure = subFigureEnum.BIG;
			if(Dive())
				figureStatus++;
			
			if(!PositiveLoop())
				succ = figureSuccess.FAIL;
			break;
		case 9:
			//VERTICAL DIVE
			subFigure = subFigureEnum.BIG;
			if(VerticalDive())
				figureStatus++;
			
			if(!PositiveLoop())
				succ = figureSuccess.FAIL;
			break;
		case 10:
			//DIVE
			subFigure = subFigureEnum.BIG;
			if(Dive())
				figureStatus++;
			
			if(!PositiveLoop())
				succ = figureSuccess.FAIL;
			break;
		case 11:
			//HORIZONTAL
			subFigure = subFigureEnum.BIG;
			if(Horizontal())
				figureStatus++;
			
			if(!PositiveLoop())
				succ = figureSuccess.FAIL;
			break;
		case 12:
			//WIN
			subFigure = subFigureEnum.NOTHING;
			// Stage 12 wins on the next frame with no attitude check.
			succ = figureSuccess.WIN;
			break;
		}
		return succ;
	}
	
	//CUBAN 8
	public virtual figureSuccess Cuban8() {
		figureSuccess succ = figureSuccess.OK;
		
		// Two five-eighths loops, each ended by a half roll in the dive. The first roll's WIN only
		// advances to stage 7, and stage 7 waits for level flight without a PositiveLoop check.
		switch (figureStatus) {
		case 0:
			//HORIZONTAL
			subFigure = subFigureEnum.BIG;
			if(Horizontal())
				figureStatus++;
			
			if(!PositiveLoop())
				figureStatus = 0;
			
			break;
		case 1:
			//RISE
			subFigure = subFigureEnum.BIG;
			if(Rise())
				figureStatus++;
			
			if(!PositiveLoop())
				figureStatus = 0;
			break;
		case 2:
			//VERTICAL RISE
			subFigure = subFigureEnum.BIG;
			if(VerticalRise())
				figureStatus++;
			
			if(!PositiveLoop())
				succ = figureSuccess.FAIL;
			
			break;
		case 3:
			//RISE
			subFigure = subFigureEnum.BIG;
			if(Rise())
				figureStatus++;
			
			if(!PositiveLoop())
				succ = figureSuccess.FAIL;
			
			break;
		case 4:
			//HORIZONTAL
			subFigure = subFigureEnum.MID;
			if(Horizontal())
				figureStatus++;
			
			if(!PositiveLoop())
				succ = figureSuccess.FAIL;
			
			break;
		case 5:
			//DIVE
			subFigure = subFigureEnum.SMALL;
			if(Dive())
				figureStatus++;
			
			if(!PositiveLoop())
				succ = figureSuccess.FAIL;
			break;
		case 6:
			//DIVE
			subFigure = subFigureEnum.ROLL_R;
			// rollResult is declared in this switch section, but its scope is the whole switch
			// block, so stage 13 reuses it.
			figureSuccess rollResult = HalfRollToForward();
			if(rollResult == figureSuccess.WIN)
				figureStatus++;
			else if (rollResult==figureSuccess.FAIL
			         || !Dive())
				succ = figureSuccess.FAIL;
			break;
		case 7:
			//HORIZONTAL
			subFigure = subFigureEnum.BIG;
			if(Horizontal())
				figureStatus++;
			break;
		case 8:
			//RISE
			subFigure = subFigureEnum.BIG;
			if(Rise())
				figureStatus++;
			
			if(!PositiveLoop())
				succ = figureSuccess.FAIL;
			break;
		case 9:
			//VERTICAL RISE
			subFigure = subFigureEnum.BIG;
			if(VerticalRise())
				figureStatus++;
			
			if(!PositiveLoop())
				succ = figureSuccess.FAIL;
			break;
		case 10:
			//RISE
			subFigure = subFigureEnum.BIG;
			if(Rise())
				figureStatus++;
			
			if(!PositiveLoop())
				succ = figureSuccess.FAIL;
			break;
		case 11:
			//HORIZONTAL
			subFigure = subFigureEnum.MID;
			if(Horizontal())
				figureStatus++;
			
			if(!PositiveLoop())
				succ = figureSuccess.FAIL;
			break;
		case 12:
			//DIVE 
			subFigure = subFigureEnum.SMALL;
			// Unlike stage 5, the second dive must already be inverted before the final roll.
			if(Dive() && Backward())
				figureStatus++;
			
			if(!PositiveLoop())
				succ = figureSuccess.FAIL;
			break;
		case 13:
			//DIVE
			subFigure = subFigureEnum.ROLL_R;
			rollResult = HalfRollToForward();
			if(rollResult == figureSuccess.WIN)
				succ = figureSuccess.WIN;
			else if (rollResult==figureSuccess.FAIL
			         || !Dive())
				succ = figureSuccess.FAIL;
			break;
		}
		return succ;
	}

	
	//POSITION
	public virtual bool VerticalRise() {
		// Unity reports eulerAngles.x in 0–90 for nose down and 270–360 for nose up. This band is
		// 68–90 degrees nose up, and x is 0–360, not negative.
		return (airplane.eulerAngles.x >= 270 && airplane.eulerAngles.x <=292);	
	}
	
	public virtual bool VerticalDive(){
		return (airplane.eulerAngles.x >= 68 && airplane.eulerAngles.x <=90);
	}
	
	public virtual bool Dive(){
		return (airplane.eulerAngles.x >= 22 && airplane.eulerAngles.x <=68);
	}
	
	public virtual bool Rise(){
		return (airplane.eulerAngles.x >= 292 && airplane.eulerAngles.x <=338);
	}
	/// <summary>
	/// Level within ±22 degrees of pitch; the band edges are shared, so at 22 both Horizontal and
	/// Dive are true.
	/// </summary>
	public virtual bool Horizontal() {
		return ((airplane.eulerAngles.x >= 338 && airplane.eulerAngles.x <=360) 
		         || (airplane.eulerAngles.x >= 0 && airplane.eulerAngles.x <=22) );
	}
	
	/// <summary>
	/// Bank within 20 degrees of 180, meaning inverted.
	/// </summary>
	public virtual bool Backward() {
		return (airplane.eulerAngles.z >= 160 && airplane.eulerAngles.z <=200);
	}
	
	/// <summary>
	/// Forward and Left overlap at 10–20 degrees and Forward and Right at 340–350, so consecutive
	/// bank stages can both hold at once.
	/// </summary>
	public virtual bool Forward() {
		return ((airplane.eulerAngles.z >= 0 && airplane.eulerAngles.z <=20) 
		         || (airplane.eulerAngles.z >= 340 && airplane.eulerAngles.z <=360) );
	}
	
	public virtual bool Left() {
		return (airplane.eulerAngles.z >= 10 && airplane.eulerAngles.z <=170);
	}
	
	public virtual bool Right() {
		return (airplane.eulerAngles.z >= 190 && airplane.eulerAngles.z <=350);
	}
	
	public virtual bool PositiveLoop() {
		// Negative rotation about the local x axis raises the nose in Unity's axes, so this means
		// pitching up.
		return localAngularVelocity.x < 0;
	}
	
	public virtual bool LeftRoll() {
		// Sign test only: any positive local z rate, however small, counts.
		return localAngularVelocity.z > 0;
	}
	
	public virtual bool FlyStraight() {
		// True when the pitch rate is strictly between −0.1 and 0.1 radians per second.
		return !(localAngularVelocity.x <= -0.1f  || localAngularVelocity.x >= 0.1f);
	}
}
