/*
 * Extension methods on Unity's Animation that place or move a named clip by writing its
 * AnimationState.normalizedTime directly. Most are coroutines that step the time once per rendered
 * frame and call Sample, while the clip's own speed is held at zero. Play, PlayP and PlayContinue
 * share static per-player slots numbered 1 to 4, each holding a speed factor, a remaining-frame
 * count and a braker flag. PlayContinue raises its player's braker, so a Play or PlayP loop for
 * the same player leaves at its next check. PlayContinue then runs its own advance from a given
 * start frame. Callers must run the coroutines with StartCoroutine, and any onComplete callback
 * fires one frame after the loop ends.
 */
using System;
using System.Collections;
using UnityEngine;

static internal class AnimationExtensions
{
    /// <summary>
    /// Divisor that turns a requested distance into a per-player speed factor: animSpeedN =
    /// |numberOfFrames| / totalFramesPlay, so 125 frames at 250 gives 0.5. Play resets it to 250 on
    /// every call, while PlayP reads whatever value it currently holds.
    /// </summary>
    static public float totalFramesPlay = 250;
    /// <summary>
    /// Remaining frames for player N. Each run stores the signed request here and subtracts
    /// animSpeedN after every stepped frame. A negative request therefore starts negative and keeps
    /// decreasing.
    /// </summary>
    static public float leftFrames1 = 0.0f;
    static public float leftFrames2 = 0.0f;
    static public float leftFrames3 = 0.0f;
    static public float leftFrames4 = 0.0f;
    /// <summary>
    /// Per-player factor that sets both the size of each step and the counter increment. A run
    /// therefore takes about totalFramesPlay rendered frames whatever its distance: 500 frames at
    /// 250 gives a factor of 2, which is 250 steps of 2 frames each.
    /// </summary>
    static public float animSpeed1 = 1f;
    static public float animSpeed2 = 1f;
    static public float animSpeed3 = 1f;
    static public float animSpeed4 = 1f;

    /// <summary>
    /// Per-player stop flags. PlayContinue sets them to true. Play and PlayP clear their own flag
    /// on entry and test it at the top of every loop iteration.
    /// </summary>
    static public bool braker1 = false;
    static public bool braker2 = false;
    static public bool braker3 = false;
    static public bool braker4 = false;
    static public int generalSpeed = 1;

    /// <summary>
    /// Waits the given seconds of scaled game time, then rewinds the clip to its start and plays it
    /// forward at normal speed through Unity's own playback.
    /// </summary>
    static public IEnumerator PlayFromStartWithWait(this Animation animation, string clipName, float wait)
    {
        yield return new WaitForSeconds(wait);

        animation[clipName].normalizedTime = 0;
        animation[clipName].speed = 1;
        animation.Play(clipName);
    }

    /// <summary>
    /// Waits the given seconds, then starts just short of the clip's end with speed -1, so Unity
    /// plays it backward to the start.
    /// </summary>
    static public IEnumerator PlayFromEndWithWait(this Animation animation, string clipName, float wait)
    {
        yield return new WaitForSeconds(wait);

        animation[clipName].normalizedTime = 0.99999f;
        animation[clipName].speed = -1;
        animation.Play(clipName);
    }

    /// <summary>
    /// Immediate form of PlayFromStartWithWait: it rewinds to zero and plays forward at speed 1.
    /// </summary>
    static public void PlayFromStart(this Animation animation, string clipName) {
        animation[clipName].normalizedTime = 0;
        animation[clipName].speed = 1;
        animation.Play(clipName);
    }

    /// <summary>
    /// Puts the clip on its first frame with speed 0. Calling Play makes the state active, so the
    /// pose holds on the first frame without advancing.
    /// </summary>
    static public void SetOnStart(this Animation animation, string clipName) {
        animation[clipName].normalizedTime = 0;
        animation[clipName].speed = 0;
        animation.Play(clipName);
    }

    /// <summary>
    /// Freezes the clip near its end, at 0.999, with speed 0 so it stays there.
    /// </summary>
    static public void SetOnEnd(this Animation animation, string clipName)
    {
        animation[clipName].normalizedTime = 0.999f;
        animation[clipName].speed = 0;
        animation.Play(clipName);
    }

    /// <summary>
    /// Plays the clip backward from just before its end at normal speed. Reverse calls this when
    /// useTimeScale is true.
    /// </summary>
    static public void PlayFromEnd(this Animation animation, string clipName) {
        animation[clipName].normalizedTime = 0.99999f;
        animation[clipName].speed = -1;
        animation.Play(clipName);
    }

    /// <summary>
    /// Like PlayFromEnd, but with speed -5, so the clip runs backward five times faster than
    /// normal.
    /// </summary>
    static public void PlayFromEndWithSpeed(this Animation animation, string clipName)
    {
        animation[clipName].normalizedTime = 0.99999f;
        animation[clipName].speed = -5;
        animation.Play(clipName);
    }

    /// <summary>
    /// Makes a single jump of numberOfFrames / frameCount of the clip and wraps the result into
    /// 0..1, then yields once; it does not call Sample. For example, -30 frames of 240 from 0.1
    /// gives 0.1 - 0.125 = -0.025, which wraps to 0.975.
    /// </summary>
    static public IEnumerator PlayFrame(this Animation animation, string clipName, float numberOfFrames, float frameCount) {
        AnimationState _currState = animation[clipName];
        int step = 1;

        // Splits the sign into step so the distance can be handled as positive.
        if (numberOfFrames < 0) {
            step = -1;
            numberOfFrames = -numberOfFrames;
        }

        // A frameCount of zero would divide by zero, so the coroutine returns and leaves the time
        // unchanged.
        if (frameCount == 0 || step == 0) {
            yield break;
        }

        _currState.normalizedTime += numberOfFrames / frameCount * step;


        // Wraps by one period only, so the result lands inside 0..1 only when the jump is shorter
        // than the whole clip.
        if (_currState.normalizedTime > 1.0f) {
            _currState.normalizedTime = _currState.normalizedTime - 1.0f;
        }
        else if (_currState.normalizedTime < 0.0f) {
            _currState.normalizedTime = 1.0f + _currState.normalizedTime;
        }

        yield return null;
    }

    /// <summary>
    /// Same jump as the previous overload, but each wrap also shifts obj.MyCurrentCardNum by 6. A
    /// forward wrap past the end subtracts 6, and a backward wrap past the start adds 6.
    /// </summary>
    static public IEnumerator PlayFrame(this Animation animation, string clipName, float numberOfFrames, float frameCount, SubstanceCard obj)
    {
        AnimationState _currState = animation[clipName];
        int step = 1;

        if (numberOfFrames < 0)
        {
            step = -1;
            numberOfFrames = -numberOfFrames;
        }

        if (frameCount == 0 || step == 0)
        {
            yield break;
        }

        _currState.normalizedTime += numberOfFrames / frameCount * step;


        // Forward overflow: the time moves back by one period, and the card number drops by 6 to
        // match.
        if (_currState.normalizedTime > 1.0f)
        {
            _currState.normalizedTime = _currState.normalizedTime - 1.0f;
            obj.MyCurrentCardNum = obj.MyCurrentCardNum - 6;
        }
        else if (_currState.normalizedTime < 0.0f)
        {
            _currState.normalizedTime = 1.0f + _currState.normalizedTime;
            obj.MyCurrentCardNum = obj.MyCurrentCardNum + 6;
        }

        yield return null;
    }

    /// <summary>
    /// Eased advance. The step size funCounter starts at 0.03 and grows by 0.03 each frame while
    /// the counter is at or below half the distance, then shrinks by 0.03. The counter grows by the
    /// size of each step. Trace for 0.3 frames: steps of 0.06, 0.09, 0.12 and 0.09 bring the
    /// counter to 0.36, so the total can pass the request slightly.
    /// </summary>
    static public IEnumerator Play(this Animation animation, string clipName, float numberOfFrames, float frameCount, bool player)
    {
    
        AnimationState _currState = animation[clipName];

        float counter = 0.0f;
        int step = 1;

        if (numberOfFrames < 0)
        {
            step = -1;
            numberOfFrames = -numberOfFrames;
        }

        float funCounter = 0.03f;

        while (counter < numberOfFrames)
        {
            if (counter <= (numberOfFrames / 2))
            {
                funCounter += 0.03f;
            }else
            {
                funCounter -= 0.03f;
            }

            _currState.normalizedTime += funCounter / frameCount * step;

            if (_currState.normalizedTime > 1.0f)
            {
                _currState.normalizedTime = _currState.normalizedTime - 1.0f;
            }
            else if (_currState.normalizedTime < 0.0f)
            {
                _currState.normalizedTime = 1.0f + _currState.normalizedTime;
            }

            // Sample applies the new time to the object at once. Waiting for end of frame then
            // limits the loop to one step per rendered frame.
            animation.Sample();
            yield return new WaitForEndOfFrame();
            counter += Mathf.Abs(funCounter);
        }

        yield return null;
    }

    /// <summary>
    /// Main stepped playback for one player slot. It sets that player's speed factor and clears its
    /// braker, then advances the clip by about 250 equal steps. With speedUp it eases near the end.
    /// The loop stops when the counter reaches the distance, when the braker is raised, or when a
    /// non-looping clip reaches either end. onComplete(true) is called after one more frame in
    /// every one of these cases, including the braked one.
    /// </summary>
    static public IEnumerator Play(this Animation animation, string clipName, float numberOfFrames, float frameCount, bool speedUp, bool doubleSpeed, Action<bool> onComplete, int player) 
    {


        totalFramesPlay = 250;
        AnimationState _currState = animation[clipName];

        // Worked example: numberOfFrames = -500 gives numFram 500 and animSpeed 2, so the loop
        // makes 250 steps of 2 frames backward.
        float numFram = Mathf.Abs(numberOfFrames);
        if (player == 1)
        {
            animSpeed1 = numFram / totalFramesPlay;
            braker1 = false;
        }

        if (player == 2)
        {
            animSpeed2 = numFram / totalFramesPlay;
            braker2 = false;
        }

        if (player == 3)
        {
            animSpeed3 = numFram / totalFramesPlay;
            braker3 = false;
        }

        if (player == 4)
        {
            animSpeed4 = numFram / totalFramesPlay;
            braker4 = false;
        }

        float counter = 0.0f;
        float frames = 1;


        int step = 1;
        // Only WrapMode.Loop lets the time wrap past an end. Any other wrap mode clamps the time
        // and ends the run there.
        bool loop = _currState.wrapMode == WrapMode.Loop;
        if (player == 1)
        {
            // Stored before the sign is removed, so leftFrames keeps the requested direction.
            leftFrames1 = numberOfFrames;
        }
        if (player == 2)
        {
            leftFrames2 = numberOfFrames;
        }
        if (player == 3)
        {
            leftFrames3 = numberOfFrames;
        }
        if (player == 4)
        {
            leftFrames4 = numberOfFrames;
        }

        // If no clip is playing on the component, this starts the clip at speed 0. The state
        // becomes active but Unity does not advance it, and this coroutine moves the time through
        // Sample.
        if (!animation.isPlaying) {
            animation[clipName].speed = 0f;
            animation.Play(clipName);
        }

        if (numberOfFrames < 0) {
            step = -1;
            numberOfFrames = -numberOfFrames;
        }

        // The counter is in the same frame units as numberOfFrames and grows by animSpeedN per
        // rendered frame, not by the eased step.
        while (counter < numberOfFrames) {
            if (braker1 && player == 1)
            {
                break;
            }

            if (braker2 && player == 2)
            {
                break;
            }

            if (braker3 && player == 3)
            {
                break;
            }

            if (braker4 && player == 4)
            {
                break;
            }


            // The second if-chain below assigns frames in every branch, so its result is the one
            // used. It gives 0.3 within the last 8 counted frames, 0.6 within 18, 0.8 within 34,
            // and 1 otherwise.
            if (speedUp)
            {
                if (counter < 5)
                {
                    frames = 0.5f;
                }
                else if (counter < 10)
                {
                    frames = 0.75f;
                }
                else if (counter < 20)
                {
                    frames = 0.9f;
                }
                else
                {
                    frames = 1f;
                }

                if (counter > numberOfFrames - 8)
                {
                    frames = 0.3f;
                }
                else if (counter > numberOfFrames - 18)
                {
                    frames = 0.6f;
                }
                else if (counter > numberOfFrames - 34)
                {
                    frames = 0.8f;
                }
                else
                {
                    frames = 1f;
                }

                
            }

            // Scales the base step by the player's factor, so the steps add up to the requested
            // distance over about 250 frames when there is no easing.
            if (player == 1)
            {
                frames = frames * animSpeed1;
            }

            if (player == 2)
            {
                frames = frames * animSpeed2;
            }

            if (player == 3)
            {
                frames = frames * animSpeed3;
            }

            if (player == 4)
            {
                frames = frames * animSpeed4;
            }


            // Converts the step from frames to the 0..1 normalized range, with its sign applied
            // through step.
            _currState.normalizedTime += frames / frameCount * step;

            // Past the end: a looping clip wraps, and any other clip is pinned at exactly 1 and
            // the run ends.
            if (_currState.normalizedTime > 1.0f) {
                if (loop) {
                    _currState.normalizedTime = _currState.normalizedTime - 1.0f;
                }
                else {
                    _currState.normalizedTime = 1.0f;
                    break;
                }
            }

            // Past the start: a looping clip wraps to the end, and any other clip is pinned at 0
            // and the run ends.
            if (_currState.normalizedTime < 0.0f) {
                if (loop) {
                    _currState.normalizedTime = 1.0f + _currState.normalizedTime;
                }
                else {
                    _currState.normalizedTime = 0.0f;
                    break;
                }
            }

            animation.Sample();
            yield return new WaitForEndOfFrame();
            // Adds the same factor that scaled the step, so the count of iterations, not the eased
            // distance, decides when the loop ends.
            if (player == 1)
            {
                counter += animSpeed1;
            }

            if (player == 2)
            {
                counter += animSpeed2;
            }

            if (player == 3)
            {
                counter += animSpeed3;
            }

            if (player == 4)
            {
                counter += animSpeed4;
            }

            if (player == 1)
            {
                leftFrames1 = leftFrames1 - animSpeed1;
            }
            if (player == 2)
            {
                leftFrames2 = leftFrames2 - animSpeed2;
            }
            if (player == 3)
            {
                leftFrames3 = leftFrames3 - animSpeed3;
            }
            if (player == 4)
            {
                leftFrames4 = leftFrames4 - animSpeed4;
            }
        }

        // Final wrap into 0..1, using the same rule as inside the loop.
        if (_currState.normalizedTime > 1.0f)
        {
            _currState.normalizedTime = _currState.normalizedTime - 1.0f;
        }

        if (_currState.normalizedTime < 0.0f)
        {
            _currState.normalizedTime = 1.0f + _currState.normalizedTime;
        }

        // Waits one more frame before reporting completion. The callback always receives true,
        // even when a braker cut the run short.
        yield return null;

        if (onComplete != null) {
            onComplete(true);
        }

    }

    /// <summary>
    /// Same stepped playback as Play, except it does not reset totalFramesPlay. The speed factor
    /// comes from the static's current value, which Play sets to 250.
    /// </summary>
    static public IEnumerator PlayP(this Animation animation, string clipName, float numberOfFrames, float frameCount, bool speedUp, bool doubleSpeed, Action<bool> onComplete, int player)
    {
        AnimationState _currState = animation[clipName];

        float numFram = Mathf.Abs(numberOfFrames);
        if (player == 1)
        {
            animSpeed1 = numFram / totalFramesPlay;
            braker1 = false;
        }

        if (player == 2)
        {
            animSpeed2 = numFram / totalFramesPlay;
            braker2 = false;
        }

        if (player == 3)
        {
            animSpeed3 = numFram / totalFramesPlay;
            braker3 = false;
        }

        if (player == 4)
        {
            animSpeed4 = numFram / totalFramesPlay;
            braker4 = false;
        }

        float counter = 0.0f;
        float frames = 1;


        int step = 1;
        bool loop = _currState.wrapMode == WrapMode.Loop;
        if (player == 1)
        {
            leftFrames1 = numberOfFrames;
        }
        if (player == 2)
        {
            leftFrames2 = numberOfFrames;
        }
        if (player == 3)
        {
            leftFrames3 = numberOfFrames;
        }
        if (player == 4)
        {
            leftFrames4 = numberOfFrames;
        }

        if (!animation.isPlaying)
        {
            animation[clipName].speed = 0f;
            animation.Play(clipName);
        }

        if (numberOfFrames < 0)
        {
            step = -1;
            numberOfFrames = -numberOfFrames;
        }

        while (counter < numberOfFrames)
        {

            if (braker1 && player == 1)
            {
                break;
            }

            if (braker2 && player == 2)
            {
                break;
            }

            if (braker3 && player == 3)
            {
                break;
            }

            if (braker4 && player == 4)
            {
                break;
            }


            if (speedUp)
            {
                if (counter < 5)
                {
                    frames = 0.5f;
                }
                else if (counter < 10)
                {
                    frames = 0.75f;
                }
                else if (counter < 20)
                {
                    frames = 0.9f;
                }
                else
                {
                    frames = 1f;
                }

                if (counter > numberOfFrames - 8)
                {
                    frames = 0.3f;
                }
                else if (counter > numberOfFrames - 18)
                {
                    frames = 0.6f;
                }
                else if (counter > numberOfFrames - 34)
                {
                    frames = 0.8f;
                }
                else
                {
                    frames = 1f;
                }


            }

            if (player == 1)
            {
                frames = frames * animSpeed1;
            }

            if (player == 2)
            {
                frames = frames * animSpeed2;
            }

            if (player == 3)
            {
                frames = frames * animSpeed3;
            }

            if (player == 4)
            {
                frames = frames * animSpeed4;
            }



            _currState.normalizedTime += frames / frameCount * step;

            if (_currState.normalizedTime > 1.0f)
            {
                if (loop)
                {
                    _currState.normalizedTime = _currState.normalizedTime - 1.0f;
                }
                else
                {
                    _currState.normalizedTime = 1.0f;
                    break;
                }
            }

            if (_currState.normalizedTime < 0.0f)
            {
                if (loop)
                {
                    _currState.normalizedTime = 1.0f + _currState.normalizedTime;
                }
                else
                {
                    _currState.normalizedTime = 0.0f;
                    break;
                }
            }

            animation.Sample();
            yield return new WaitForEndOfFrame();
            if (player == 1)
            {
                counter += animSpeed1;
            }

            if (player == 2)
            {
                counter += animSpeed2;
            }

            if (player == 3)
            {
                counter += animSpeed3;
            }

            if (player == 4)
            {
                counter += animSpeed4;
            }

            if (player == 1)
            {
                leftFrames1 = leftFrames1 - animSpeed1;
            }
            if (player == 2)
            {
                leftFrames2 = leftFrames2 - animSpeed2;
            }
            if (player == 3)
            {
                leftFrames3 = leftFrames3 - animSpeed3;
            }
            if (player == 4)
            {
                leftFrames4 = leftFrames4 - animSpeed4;
            }
        }

        if (_currState.normalizedTime > 1.0f)
        {
            _currState.normalizedTime = _currState.normalizedTime - 1.0f;
        }

        if (_currState.normalizedTime < 0.0f)
        {
            _currState.normalizedTime = 1.0f + _currState.normalizedTime;
        }

        yield return null;

        if (onComplete != null)
        {
            onComplete(true);
        }

    }

    /// <summary>
    /// Continues an animation for one player from a given start frame. It first raises that
    /// player's braker, so an active Play or PlayP for the same player exits at its next loop
    /// check. It does not recompute animSpeedN; it reuses the factor left by that player's last
    /// Play or PlayP, which starts at 1. If the last run was 500 frames (factor 2), a 100-frame
    /// continue makes about 50 steps of 2 frames. Its own loop never checks the braker.
    /// </summary>
    static public IEnumerator PlayContinue(this Animation animation, string clipName,float startFrame, float numberOfFrames, float frameCount, bool speedUp, bool doubleSpeed, Action<bool> onComplete, int player) {

        if (player == 1)
        {
            braker1 = true;
        }

        if (player == 2)
        {
            braker2 = true;
        }

        if (player == 3)
        {
            braker3 = true;
        }

        if (player == 4)
        {
            braker4 = true;
        }

        AnimationState _currState = animation[clipName];

        if (animation.IsPlaying(clipName))
        {
            animation.Play(clipName);
        }

        float counter = 0.0f;
        float frames = 1;

        int step = 1;
        bool loop = _currState.wrapMode == WrapMode.Loop;
        if (player == 1)
        {
            leftFrames1 = numberOfFrames;
        }
        if (player == 2)
        {
            leftFrames2 = numberOfFrames;
        }
        if (player == 3)
        {
            leftFrames3 = numberOfFrames;
        }
        if (player == 4)
        {
            leftFrames4 = numberOfFrames;
        }


        // Jumps to the start frame as a fraction of the clip: 120 of 240 gives 0.5. The state is
        // set to speed 0 and played so that only this coroutine moves it. The time is written
        // again after Play.
        _currState.normalizedTime = startFrame / frameCount;
        animation[clipName].speed = 0f;
        animation.Play(clipName);

        _currState.normalizedTime = startFrame / frameCount;

        if (numberOfFrames < 0)
        {
            step = -1;
            numberOfFrames = -numberOfFrames;
        }

        // Same eased, factor-scaled stepping as Play, without the braker checks.
        while (counter < numberOfFrames)
        {
            if (speedUp)
            {
                if (counter < 5)
                {
                    frames = 0.5f;
                }
                else if (counter < 10)
                {
                    frames = 0.75f;
                }
                else if (counter < 20)
                {
                    frames = 0.9f;
                }
                else
                {
                    frames = 1f;
                }

                if (counter > numberOfFrames - 8)
                {
                    frames = 0.3f;
                }
                else if (counter > numberOfFrames - 18)
                {
                    frames = 0.6f;
                }
                else if (counter > numberOfFrames - 34)
                {
                    frames = 0.8f;
                }
                else
                {
                    frames = 1f;
                }


            }

            if (player == 1)
            {
                frames = frames * animSpeed1;
            }

            if (player == 2)
            {
                frames = frames * animSpeed2;
            }

            if (player == 3)
            {
                frames = frames * animSpeed3;
            }

            if (player == 4)
            {
                frames = frames * animSpeed4;
            }


            _currState.normalizedTime += frames / frameCount * step;

            if (_currState.normalizedTime > 1.0f)
            {
                if (loop)
                {
                    _currState.normalizedTime = _currState.normalizedTime - 1.0f;
                }
                else
                {
                    _currState.normalizedTime = 1.0f;
                    break;
                }
            }

            if (_currState.normalizedTime < 0.0f)
            {
                if (loop)
                {
                    _currState.normalizedTime = 1.0f + _currState.normalizedTime;
                }
                else
                {
                    _currState.normalizedTime = 0.0f;
                    break;
                }
            }

            animation.Sample();
            yield return new WaitForEndOfFrame();
            if (player == 1)
            {
                counter += animSpeed1;
            }

            if (player == 2)
            {
                counter += animSpeed2;
            }

            if (player == 3)
            {
                counter += animSpeed3;
            }

            if (player == 4)
            {
                counter += animSpeed4;
            }

            if (player == 1)
            {
                leftFrames1 = leftFrames1 - animSpeed1;
            }
            if (player == 2)
            {
                leftFrames2 = leftFrames2 - animSpeed2;
            }
            if (player == 3)
            {
                leftFrames3 = leftFrames3 - animSpeed3;
            }
            if (player == 4)
            {
                leftFrames4 = leftFrames4 - animSpeed4;
            }
        }

        if (_currState.normalizedTime > 1.0f)
        {
            _currState.normalizedTime = _currState.normalizedTime - 1.0f;
        }

        if (_currState.normalizedTime < 0.0f)
        {
            _currState.normalizedTime = 1.0f + _currState.normalizedTime;
        }

        yield return null;

        if (onComplete != null)
        {
            onComplete(true);
        }

        // Lowers the player's braker after the callback, so a later Play or PlayP for this player
        // is not stopped by it.
        if (player == 1)
        {
            braker1 = false;
        }

        if (player == 2)
        {
            braker2 = false;
        }

        if (player == 3)
        {
            braker3 = false;
        }

        if (player == 4)
        {
            braker4 = false;
        }
    }

    /// <summary>
    /// Steps the clip by a fixed skipFrames per rendered frame, treating the clip as 240 frames
    /// long. It steps while a whole step still fits, then applies the leftover in one jump without
    /// Sample. Trace for 10 frames with skipFrames 3: three stepped frames bring the counter to 9,
    /// then a final jump of 1 frame.
    /// </summary>
    static public IEnumerator Play2(this Animation animation, string clipName, int numberOfFrames, int skipFrames) {
        AnimationState _currState = animation[clipName];

        float counter = 0.0f;

        int step = 1;

        if (numberOfFrames < 0) {
            step = -1;
            numberOfFrames = -numberOfFrames;
        }

        // Stops before a step would pass the total, so the remainder below covers the rest
        // exactly.
        while (counter + skipFrames < numberOfFrames) {



            _currState.normalizedTime += skipFrames / 240f * step;


            if (_currState.normalizedTime > 1.0f) {
                _currState.normalizedTime = _currState.normalizedTime - 1.0f;
            }

            if (_currState.normalizedTime < 0.0f) {
                _currState.normalizedTime = 1.0f + _currState.normalizedTime;
            }

            animation.Sample();
            yield return new WaitForEndOfFrame();

            counter += skipFrames;
        }

        // Remainder jump: numberOfFrames - counter frames, converted with the same 240-frame
        // scale.
        _currState.normalizedTime += (numberOfFrames - counter) / 240f * step;

        if (_currState.normalizedTime > 1.0f) {
            _currState.normalizedTime = _currState.normalizedTime - 1.0f;
        }

        if (_currState.normalizedTime < 0.0f) {
            _currState.normalizedTime = 1.0f + _currState.normalizedTime;
        }

        yield return null;
    }

    /* Anims using the timescale */
    public static IEnumerator PlayTimescale(this Animation animation, string clipName, bool useTimeScale, Action<bool> onComplete) {

        // When useTimeScale is false, the clip runs on real time from Time.realtimeSinceStartup,
        // so changes to Time.timeScale, including 0, do not slow or stop it. When it is true, the
        // clip just plays normally and onComplete is never called.
        if (!useTimeScale) {

            AnimationState _currState = animation[clipName];

            bool isPlaying = true;

            float _progressTime = 0.0F;

            float _timeAtLastFrame = 0.0F;
            float _timeAtCurrentFrame = 0.0F;

            float deltaTime = 0.0F;

            animation.Play(clipName);
            // Takes a baseline timestamp so the first delta is measured from the moment playback
            // starts.
            _timeAtLastFrame = Time.realtimeSinceStartup;

            while (isPlaying) {
                _timeAtCurrentFrame = Time.realtimeSinceStartup;
                deltaTime = _timeAtCurrentFrame - _timeAtLastFrame;
                _timeAtLastFrame = _timeAtCurrentFrame;

                _progressTime += deltaTime;
                // Elapsed real seconds divided by clip length give the position. For example, 0.5
                // s into a 2 s clip sets 0.25.
                _currState.normalizedTime = _progressTime / _currState.length;
                animation.Sample();

                // A non-looping clip stops once this frame's position reaches or passes its
                // length. A looping clip restarts at zero, and the overshoot is dropped.
                if (_progressTime >= _currState.length) {
                    if (_currState.wrapMode != WrapMode.Loop) {
                        isPlaying = false;
                    }
                    else {
                        _progressTime = 0.0f;
                    }
                }

                yield return new WaitForEndOfFrame();
            }

            yield return null;

            // Called only on the real-time path, and only after the clip has reached its end.
            if (onComplete != null) {
                onComplete(true);
            }

        }
        else {
            animation.Play(clipName);
        }
    }

    /* Anims using the timescale */
    public static IEnumerator Reverse(this Animation animation, string clipName, bool useTimeScale, Action<bool> onComplete) {

        // Real-time reverse playback. It measures time like PlayTimescale, but sets the position
        // to 1 - elapsed/length, so the clip runs from its end to its start. When useTimeScale is
        // true, it hands off to PlayFromEnd, which follows Time.timeScale and never calls
        // onComplete.
        if (!useTimeScale) {

            AnimationState _currState = animation[clipName];

            bool isPlaying = true;

            float _progressTime = 0.0F;

            float _timeAtLastFrame = 0.0F;
            float _timeAtCurrentFrame = 0.0F;

            float deltaTime = 0.0F;

            animation.Play(clipName);
            _timeAtLastFrame = Time.realtimeSinceStartup;

            while (isPlaying) {
                _timeAtCurrentFrame = Time.realtimeSinceStartup;
                deltaTime = _timeAtCurrentFrame - _timeAtLastFrame;
                _timeAtLastFrame = _timeAtCurrentFrame;

                _progressTime += deltaTime;


                // Each tick plays, samples the computed position, then stops. The sampled pose
                // stays on the object, and the next tick sets the position again from
                // _progressTime.
                animation.Play();
                    _currState.normalizedTime = 1f - (_progressTime / _currState.length);
                animation.Sample();
                animation.Stop();


                // Ends or restarts by the same length test as PlayTimescale.
                if (_progressTime >= _currState.length) {
                    if (_currState.wrapMode != WrapMode.Loop) {
                        isPlaying = false;
                    }
                    else {
                        _progressTime = 0.0f;
                    }
                }



                yield return new WaitForEndOfFrame();
            }

            yield return null;

            if (onComplete != null) {
                onComplete(true);
            }

        }
        else {
            animation.PlayFromEnd(clipName);
        }
    }
}
