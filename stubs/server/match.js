// Plain stand-in for the game's Node.js server, match part: friendly and tournament matches between
// players or a player and a stand-in opponent (which plays its turns by itself after a short delay),
// match lists, invitations, the wheel, categories, questions with countdowns, tricks, second chance,
// powershot, scores, tickers and results.
'use strict';

const TOTAL = 90; // minutes in a match
const TURN_MIN = Number(process.env.TURN_MINUTES) || 15; // minutes each attacking turn adds
const QSECS = 20; // seconds to answer a question
const SC_SECS = 10; // seconds to decide on a second chance
const SPIN_SECS = 3;
const RESPIN_SECS = 10 + SPIN_SECS; // the respin offer stays open this long after a spin
const DUE_MS = 24 * 3600 * 1000; // a player has a day to act, else the match is walked over
const NUDGE_AFTER_MS = 10 * 60 * 1000;
const BOT_DELAY = 1500;
const BOT_ACCEPT_DELAY = 15000;
const PRICE = { SKIP: 20, HALF: 15, EXTEND: 10, POWER: 30 };
const EXTRA_SECS = 10;
const SC_PRICE = 25;
const RESPIN_PRICE = 20;
const SPINS = ['ATTACK', 'ATTACK', 'DIVING', 'FREEKICK', 'PENALTY', 'OFFSIDE'];
const CATS = [{ id: 1, name: 'CLUBS' }, { id: 2, name: 'PLAYERS' }, { id: 3, name: 'WORLD CUP' }, { id: 4, name: 'RULES' }];
const QUESTIONS = [
  [1, 'Which club plays its home games at Old Trafford?', 'Manchester United', 'Liverpool', 'Arsenal', 'Chelsea'],
  [1, 'Which club is nicknamed "The Gunners"?', 'Arsenal', 'Tottenham Hotspur', 'West Ham United', 'Everton'],
  [1, 'Which Spanish club plays at the Camp Nou?', 'Barcelona', 'Real Madrid', 'Valencia', 'Sevilla'],
  [1, 'In which city is Juventus based?', 'Turin', 'Milan', 'Rome', 'Naples'],
  [2, 'Which country did Pele play for?', 'Brazil', 'Argentina', 'Portugal', 'Uruguay'],
  [2, 'Which player is known as "CR7"?', 'Cristiano Ronaldo', 'Ronaldinho', 'Ronaldo Nazario', 'Cristian Romero'],
  [2, 'Who captained Argentina to the 2022 World Cup title?', 'Lionel Messi', 'Diego Maradona', 'Sergio Aguero', 'Gabriel Batistuta'],
  [2, 'Which country did Johan Cruyff play for?', 'Netherlands', 'Belgium', 'Germany', 'Denmark'],
  [3, 'Which country won the first World Cup in 1930?', 'Uruguay', 'Brazil', 'Italy', 'Argentina'],
  [3, 'Which country has won the most World Cups?', 'Brazil', 'Germany', 'Italy', 'Argentina'],
  [3, 'Which country hosted the 2014 World Cup?', 'Brazil', 'South Africa', 'Germany', 'Russia'],
  [3, 'Which country won the 2018 World Cup?', 'France', 'Croatia', 'Belgium', 'England'],
  [4, 'How many players does each team have on the pitch at kick-off?', '11', '10', '9', '12'],
  [4, 'How long is a regular match, not counting added time?', '90 minutes', '80 minutes', '100 minutes', '60 minutes'],
  [4, 'Which card sends a player off?', 'Red', 'Yellow', 'Green', 'Blue'],
  [4, 'From how far is a penalty kick taken?', '12 yards', '10 yards', '18 yards', '6 yards'],
].map(([cat, q, a, ...w], i) => ({ id: 'q' + (i + 1), cat, q, a, w }));
const BOT_NAMES = ['Red Lions', 'Blue Harbour', 'Green Valley FC', 'Stone Bridge', 'North Star', 'Golden Eagles',
  'River Rovers', 'Iron Town', 'Hill Rangers', 'Coast United'];

module.exports = (ctx) => {
  const U = (id) => ctx.st.users.get(id);
  const rnd = (n) => Math.floor(Math.random() * n);
  const pick = (a) => a[rnd(a.length)];
  const shuffle = (a) => a.map((x) => [Math.random(), x]).sort((p, q) => p[0] - q[0]).map((p) => p[1]);
  const pad = (n) => String(n).padStart(2, '0');
  const norm = (x) => String(x == null ? '' : x).trim().toLowerCase();
  ctx.fmt = (ts) => {
    const d = new Date(ts);
    return `${d.getFullYear()}-${pad(d.getMonth() + 1)}-${pad(d.getDate())} ${pad(d.getHours())}:${pad(d.getMinutes())}:${pad(d.getSeconds())}`;
  };
  ctx.hms = (sec) => {
    sec = Math.max(0, Math.floor(sec));
    return `${pad(Math.floor(sec / 3600))}:${pad(Math.floor(sec / 60) % 60)}:${pad(sec % 60)}`;
  };
  const other = (m, uuid) => (m.host === uuid ? m.guest : m.host);
  const actorOf = (m) => (m.phase === 'ATTACK' ? m.attacker : other(m, m.attacker));
  const timers = (m) => { if (!m._t) Object.defineProperty(m, '_t', { value: {}, enumerable: false }); return m._t; };
  const stop = (m, key) => { ctx.cancel(timers(m)[key]); timers(m)[key] = null; };
  const stopAll = (m) => Object.keys(timers(m)).forEach((k) => stop(m, k));
  const notify = (uuid, code, oppName) => {
    if (U(uuid) && !U(uuid).bot) ctx.toUser(uuid, 'notification', { code, params: oppName == null ? {} : { opponent: oppName } });
  };
  let syncing = false; // true while stand-ins play a whole match at once

  ctx.makeBot = (o) => {
    const i = ctx.st.bots = (ctx.st.bots || 0) + 1;
    const name = BOT_NAMES[(i - 1) % BOT_NAMES.length] + (i > BOT_NAMES.length ? ' ' + Math.ceil(i / BOT_NAMES.length) : '');
    return ctx.newUser(Object.assign({ bot: true, name, photo: 'soccerpics/' + (1 + rnd(12)), level: 1 + rnd(5),
      country: pick(['GB', 'ES', 'IT', 'BR', 'DE', 'FR']), tutorial: 1, cash: 1000, coin: 1000 }, o));
  };

  ctx.newMatch = (host, guest, type, tournamentId) => {
    const now = Date.now();
    const m = { id: ctx.id(''), type, tournamentId: tournamentId || null, host, guest, hostScore: 0, guestScore: 0,
      state: 'PENDING', minute: 0, phase: 'ATTACK', attacker: host, round: null, ticker: [], created: now, started: null,
      ended: null, ack: {}, nudged: {}, due: now + DUE_MS, turnAt: now, walkover: null };
    ctx.st.matches.set(m.id, m);
    return m;
  };

  ctx.startMatch = (m, attacker, code) => {
    Object.assign(m, { state: 'ACTIVE', started: Date.now(), attacker, phase: 'ATTACK', round: null });
    m.ticker.push(`0 Kick-off: ${U(m.host).name} v ${U(m.guest).name}`);
    turnChanged(m, code);
  };

  // Plays a match between two stand-ins to its end at once (tournament fixtures).
  ctx.playOut = (m) => { syncing = true; try { while (m.state === 'ACTIVE') botAct(m); } finally { syncing = false; } };

  function turnChanged(m, code) {
    m.due = Date.now() + DUE_MS;
    m.turnAt = Date.now();
    m.nudged = {};
    const actor = actorOf(m);
    if (U(actor).bot) scheduleBot(m);
    else if (code) notify(actor, code, U(other(m, actor)).name);
  }

  function statusFor(m, uuid) {
    if (m.state === 'PENDING') return uuid === m.guest ? ['PENDING_ACCEPTANCE', 1] : m.nudged[uuid] ? ['PENDING_ACCEPTANCE', 0] : ['NUDGE', 1];
    if (m.state !== 'ACTIVE') return [m.walkover ? 'WALKED_OVER' : 'ENDED', 0];
    if (actorOf(m) === uuid) return [m.phase === 'ATTACK' ? 'WAITING_FOR_ATTACK' : 'WAITING_FOR_DEFEND', 1];
    if (Date.now() - m.turnAt > NUDGE_AFTER_MS && !m.nudged[uuid] && !U(other(m, uuid)).bot) return ['NUDGE', 1];
    return [m.phase === 'ATTACK' ? 'ATTACKING' : 'DEFENDING', 0];
  }

  ctx.listItem = (m, uuid) => {
    const opp = U(other(m, uuid));
    const [status, need] = statusFor(m, uuid);
    const open = m.state === 'ACTIVE' || m.state === 'PENDING';
    return { matchid: m.id, host: m.host === uuid ? 1 : 0, opponent: opp.name, opponentid: opp.uuid, opponent_photo: opp.photo,
      host_score: m.hostScore, guest_score: m.guestScore, status, action_due: open ? ctx.hms(Math.max(1, (m.due - Date.now()) / 1000)) : '00:00:00',
      type: m.type, lapsed: m.minute, action_needed: need, endedperiod: m.ended ? ctx.fmt(m.ended) : undefined };
  };

  const mine = (uuid) => [...ctx.st.matches.values()].filter((m) => m.host === uuid || m.guest === uuid).sort((a, b) => b.created - a.created);
  const listFor = (uuid, kind) => mine(uuid).filter((m) => m.type === 'FRIENDLY' && (kind === 'PENDING' ? m.state === 'PENDING'
    : m.state === 'ACTIVE' || ((m.state === 'ENDED') && !m.ack[uuid])));
  const openBetween = (a, b) => mine(a).some((m) => other(m, a) === b && (m.state === 'ACTIVE' || m.state === 'PENDING'));
  const getMatch = (d, u) => {
    const m = ctx.st.matches.get(String(d.match_id || d.matchid || ''));
    return m && (m.host === u.uuid || m.guest === u.uuid) ? m : null;
  };

  function ensureRound(m) {
    if (!m.round) m.round = { id: ctx.id(''), attacker: m.attacker, defender: other(m, m.attacker), spin: null, inc: 0,
      respun: false, confirmed: false, category: null, powershot: false, awaitQ2: false, usedQ: [], q: null };
    return m.round;
  }

  const attackNow = (m, u) => {
    const opp = U(other(m, u.uuid));
    return { match_id: m.id, round_id: ensureRound(m).id, time_total: TOTAL, time_lapsed: m.minute,
      opponent: { online: ctx.online(opp.uuid) ? 1 : 0, country: opp.country || '' }, owncountry: u.country || '' };
  };

  function questionPayload(m, q) {
    const r = m.round;
    const codes = q.secondchance ? ['HALF', 'EXTEND', 'POWER'] : ['SKIP', 'HALF', 'EXTEND', 'POWER'];
    const cheats = codes.map((code) => ({ code, price: PRICE[code], allowed: !q.used.includes(code)
      && (code !== 'POWER' || (q.role === 'ATTACK' && r.spin !== 'PENALTY' && !r.powershot)) ? 1 : 0 }));
    return { match_id: m.id, round_id: r.id, wheelevent: r.spin || 'ATTACK', id: q.qid, question: q.text, questionnum: q.num,
      secondchance: q.secondchance, timeallowed: String(q.remaining), category: CATS.find((c) => c.id === q.cat).name,
      options: q.options, cheats, ans: q.answer };
  }

  // mode: 'new' question, 'skip' to another one (keeps the used tricks), 'same' again after a second chance.
  function askQuestion(m, uuid, role, num, mode) {
    const r = m.round;
    const prev = r.q && r.q.uuid === uuid ? r.q : null;
    let qd;
    if (mode === 'same' && prev) qd = QUESTIONS.find((x) => x.id === prev.qid);
    else {
      const cat = r.category || pick(CATS).id;
      let pool = QUESTIONS.filter((x) => x.cat === cat && !r.usedQ.includes(x.id));
      if (!pool.length) pool = QUESTIONS.filter((x) => !r.usedQ.includes(x.id));
      qd = pick(pool.length ? pool : QUESTIONS);
      r.usedQ.push(qd.id);
    }
    r.q = { uuid, role, num, qid: qd.id, cat: qd.cat, text: qd.q, answer: qd.a,
      options: mode === 'same' && prev ? prev.options : shuffle([qd.a, ...qd.w]),
      secondchance: mode === 'same' ? 1 : mode === 'skip' && prev ? prev.secondchance : 0,
      used: prev && mode !== 'new' ? prev.used : [], state: 'open', remaining: QSECS };
    if (U(uuid).bot) return r.q;
    ctx.toUser(uuid, 'show_question', questionPayload(m, r.q));
    const q = r.q;
    stop(m, 'q');
    timers(m).q = ctx.every(() => {
      if (!m.round || m.round.q !== q || q.state !== 'open') return stop(m, 'q');
      q.remaining--;
      ctx.toUser(uuid, 'countdown', { code: 'QUESTION', time: String(Math.max(0, q.remaining)) });
      if (q.remaining > 0) return;
      stop(m, 'q');
      q.state = 'answered';
      ctx.toUser(uuid, 'time_up', { code: 'QUESTION', secondchanceprice: SC_PRICE });
      answered(m, q, false);
    }, 1000);
    return q;
  }

  function answered(m, q, correct) {
    const u = U(q.uuid);
    if (!u.bot) {
      if (correct) u.coin += 5;
      ctx.addExp(u, correct ? 10 : 2);
      ctx.push(u, 'coin', 'exp');
    }
    if (!correct && !u.bot && q.secondchance === 0 && u.coin >= SC_PRICE) return openSecondChance(m, q);
    resolve(m, q, correct);
  }

  // After a wrong answer the player may buy a second chance; the offer runs out after SC_SECS.
  function openSecondChance(m, q) {
    q.state = 'window';
    let left = SC_SECS;
    stop(m, 'sc');
    timers(m).sc = ctx.every(() => {
      if (!m.round || m.round.q !== q || q.state !== 'window') return stop(m, 'sc');
      left--;
      ctx.toUser(q.uuid, 'countdown', { code: 'SECONDCHANCE', time: String(left) });
      if (left > 0) return;
      stop(m, 'sc');
      ctx.toUser(q.uuid, 'time_up', { code: 'SECONDCHANCE' });
      resolve(m, q, false);
    }, 1000);
  }

  function event(u, k) { u.events.push({ k, t: Date.now() }); }

  function goal(m, att, text) {
    if (att.uuid === m.host) m.hostScore++; else m.guestScore++;
    att.stats.goals++;
    event(att, 'goal');
    m.ticker.push(text);
  }

  function resolve(m, q, correct) {
    q.state = 'done';
    const r = m.round;
    const att = U(r.attacker);
    const def = U(r.defender);
    const min = m.minute;
    if (q.role === 'ATTACK') {
      if (r.spin === 'PENALTY') {
        if (correct) goal(m, att, `${min} GOAL! ${att.name} scores the penalty`);
        else m.ticker.push(`${min} ${att.name} misses the penalty`);
        return endTurn(m);
      }
      if (!correct) {
        m.ticker.push(`${min} ${att.name} ${r.powershot ? 'misses a glorious chance' : 'loses the ball'}`);
        return endTurn(m);
      }
      m.ticker.push(`${min} ${att.name} shoots${r.powershot ? ' a power shot' : ''} (${r.spin.toLowerCase()})`);
      m.phase = 'DEFEND';
      return turnChanged(m, 'DEFEND_NOW');
    }
    if (correct && r.powershot && q.num === 1 && !def.bot) { r.awaitQ2 = true; return; }
    if (correct) {
      def.stats.saves++;
      event(def, 'save');
      m.ticker.push(`${min} ${def.name} saves!`);
    } else goal(m, att, `${min} GOAL! ${att.name} scores`);
    endTurn(m);
  }

  function confirmRound(m) {
    const r = m.round;
    stop(m, 'respin');
    if (!r || r.confirmed) return;
    r.confirmed = true;
    m.minute = Math.min(TOTAL, m.minute + r.inc);
    if (r.spin !== 'OFFSIDE') return;
    m.ticker.push(`${m.minute} Offside! ${U(r.attacker).name} is caught offside`);
    endTurn(m);
  }

  function endTurn(m) {
    const r = m.round;
    stopAll(m);
    m.round = null;
    for (const u of [U(m.host), U(m.guest)]) ctx.checkAchievements(u);
    if (m.minute >= TOTAL) return endMatch(m);
    m.attacker = r.defender;
    m.phase = 'ATTACK';
    turnChanged(m, 'ATTACK_NOW');
  }

  ctx.endMatch = (m, loser) => endMatch(m, loser);

  // Ends a match; a walk-over is lost by the player who did not act in time.
  function endMatch(m, loser) {
    stopAll(m);
    Object.assign(m, { state: 'ENDED', ended: Date.now(), round: null });
    if (loser) {
      m.walkover = loser;
      if (loser === m.host) { m.hostScore = 0; m.guestScore = Math.max(3, m.guestScore); } else { m.guestScore = 0; m.hostScore = Math.max(3, m.hostScore); }
      m.ticker.push(`${m.minute} ${U(loser).name} did not play in time: walk-over`);
    }
    m.ticker.push(`${m.minute} Full time: ${U(m.host).name} ${m.hostScore}-${m.guestScore} ${U(m.guest).name}`);
    for (const [uuid, mine, theirs] of [[m.host, m.hostScore, m.guestScore], [m.guest, m.guestScore, m.hostScore]]) {
      const u = U(uuid);
      const res = mine > theirs ? 'W' : mine < theirs ? 'L' : 'D';
      u.stats.played++;
      u.stats[{ W: 'won', L: 'lost', D: 'draw' }[res]]++;
      u.last = u.last.concat(res).slice(-5);
      if (res === 'W') event(u, 'won');
      if (u.bot) continue;
      ctx.grant(u, 'COIN', { W: 50, D: 20, L: 10 }[res]);
      ctx.addExp(u, { W: 50, D: 25, L: 15 }[res]);
      ctx.push(u, 'exp');
      ctx.checkAchievements(u);
      notify(uuid, 'MATCH_ENDED', U(other(m, uuid)).name);
    }
  }

  function scheduleBot(m) {
    if (syncing || timers(m).bot) return;
    timers(m).bot = ctx.later(() => { timers(m).bot = null; botAct(m); }, botDelay);
  }

  // A stand-in plays its part of the turn: spin, category and answer as attacker, or the defence.
  function botAct(m) {
    if (m.state !== 'ACTIVE' || !U(actorOf(m)).bot) return;
    const actor = actorOf(m);
    const r = ensureRound(m);
    if (m.phase === 'ATTACK') {
      r.spin = spinPick(SPINS);
      r.inc = Math.min(TURN_MIN, TOTAL - m.minute);
      confirmRound(m);
      if (r.spin === 'OFFSIDE') return;
      r.category = pick(CATS).id;
      const b = nextBot || {};
      nextBot = null;
      r.powershot = r.spin !== 'PENALTY' && (b.powershot != null ? !!b.powershot : Math.random() < 0.2);
      return resolve(m, askQuestion(m, actor, 'ATTACK', 1, 'new'), b.correct != null ? !!b.correct : Math.random() < 0.6);
    }
    const ok = Math.random() < 0.5 && (!r.powershot || Math.random() < 0.5);
    resolve(m, askQuestion(m, actor, 'DEFEND', r.powershot ? 2 : 1, 'new'), ok);
  }

  function record(m, uuid) {
    const host = m.host === uuid;
    return { user_score: host ? m.hostScore : m.guestScore, opponent_score: host ? m.guestScore : m.hostScore,
      started: ctx.fmt(m.started || m.created), ended: m.ended ? ctx.fmt(m.ended) : undefined, ticker: m.ticker.map((t) => t + '^').join('') };
  }

  function matchAdded(m, u) {
    const g = U(m.guest);
    return { type: m.type, host: true, guest: g.uuid, guest_oauthname: g.authname || '', guest_name: g.name, guest_photo: g.photo,
      host_score: m.hostScore, guest_score: m.guestScore, status: statusFor(m, u.uuid)[0], time_allowed: DUE_MS / 1000 };
  }

  function spun(s, m) {
    const r = m.round;
    ctx.reply(s, 'spinned_wheel', { match_id: m.id, round_id: r.id, selected: r.spin, respin_price: RESPIN_PRICE, lapsed: r.inc, spinduration: SPIN_SECS });
    let left = RESPIN_SECS;
    stop(m, 'respin');
    timers(m).respin = ctx.every(() => {
      left--;
      ctx.toUser(r.attacker, 'countdown', { code: 'RESPIN', time: left });
      if (left > 0) return;
      stop(m, 'respin');
      ctx.toUser(r.attacker, 'time_up', { code: 'RESPIN' });
    }, 1000);
  }

  // Walk-overs for matches nobody played in time; invitations nobody accepted expire.
  ctx.onReset.push(() => ctx.every(() => {
    for (const m of ctx.st.matches.values()) {
      if (m.state === 'ACTIVE' && Date.now() > m.due) endMatch(m, actorOf(m));
      else if (m.state === 'PENDING' && Date.now() > m.due) { m.state = 'EXPIRED'; notify(m.host, 'MATCH_EXPIRED', U(m.guest).name); }
    }
  }, 5000));

  // Control: POST /_spin {selected, correct?, powershot?, delay?} makes the wheel's next spin land on that sector;
  // correct and powershot set how a stand-in's next attack goes; delay (ms) how long stand-ins wait before they play (tests).
  let nextSpin = null;
  let nextBot = null;
  let botDelay = BOT_DELAY;
  ctx.control['/_spin'] = (b) => {
    if (b.delay != null) botDelay = Number(b.delay);
    nextSpin = SPINS.includes(b.selected) ? b.selected : null;
    if (b.correct != null || b.powershot != null) nextBot = { correct: b.correct, powershot: b.powershot };
    return { selected: nextSpin };
  };
  const spinPick = (from) => { const x = nextSpin && from.includes(nextSpin) ? nextSpin : pick(from); nextSpin = null; return x; };

  // Control: POST /_invite {to, from?} makes a stand-in (or the player "from") invite a player.
  ctx.control['/_invite'] = (b) => {
    const to = U(b.to);
    if (!to) return { error: 'unknown player' };
    const from = U(b.from) || ctx.makeBot();
    if (from.bot) ctx.io.emit('online_new', { user: from.uuid });
    const m = ctx.newMatch(from.uuid, to.uuid, 'FRIENDLY');
    notify(to.uuid, 'INVITATION_TO_FRIENDLY', from.name);
    return { match_id: m.id, from: from.uuid };
  };

  // Control: POST /_end {match_id, host, guest} ends a match with that score (a played-out match).
  ctx.control['/_end'] = (b) => {
    const m = ctx.st.matches.get(String(b.match_id));
    if (!m) return { error: 'unknown match' };
    Object.assign(m, { hostScore: Number(b.host) || 0, guestScore: Number(b.guest) || 0 });
    endMatch(m);
    return { ended: m.id };
  };

  return {
    list_match(s, d) {
      const u = ctx.me(s, d);
      if (!u) return;
      const type = d.type === 'PENDING' ? 'PENDING' : 'ACTIVE';
      ctx.reply(s, 'match_list', { type, list: listFor(u.uuid, type).map((m) => ctx.listItem(m, u.uuid)) });
    },

    count_match(s, d) {
      const u = ctx.me(s, d);
      if (!u) return;
      const tour = mine(u.uuid).filter((m) => m.type === 'TOURNAMENT' && m.state === 'ACTIVE').length;
      ctx.reply(s, 'match_count', { active: listFor(u.uuid, 'ACTIVE').length, pending: listFor(u.uuid, 'PENDING').length, tournament: tour });
    },

    create_match_random(s, d) {
      const u = ctx.me(s, d);
      if (!u) return;
      const wait = ctx.useStamina(u);
      if (wait !== null) return ctx.reply(s, 'create_match_fail', { nextupdate: wait });
      let opp = [...ctx.st.users.values()].find((o) => !o.bot && !o.reset && o.name && o.uuid !== u.uuid && ctx.online(o.uuid) && !openBetween(u.uuid, o.uuid));
      if (!opp) { opp = ctx.makeBot(); ctx.io.emit('online_new', { user: opp.uuid }); } // a stand-in is always online
      const m = ctx.newMatch(u.uuid, opp.uuid, 'FRIENDLY');
      if (opp.bot) ctx.startMatch(m, u.uuid);
      else notify(opp.uuid, 'INVITATION_TO_FRIENDLY', u.name);
      ctx.reply(s, 'match_list_add', matchAdded(m, u));
      ctx.reply(s, 'create_match_success', {});
    },

    create_match(s, d) {
      const u = ctx.me(s, d);
      if (!u) return;
      const g = U(d.guest);
      if (!g || g.uuid === u.uuid || g.reset) return ctx.err(s, 'INCOMPLETE_INFORMATION');
      const wait = ctx.useStamina(u);
      if (wait !== null) return ctx.reply(s, 'create_match_fail', { nextupdate: wait });
      const m = ctx.newMatch(u.uuid, g.uuid, 'FRIENDLY');
      if (g.bot) ctx.later(() => { if (m.state === 'PENDING') { ctx.startMatch(m, g.uuid); notify(u.uuid, 'MATCH_ACCEPTED', g.name); } }, BOT_ACCEPT_DELAY);
      else notify(g.uuid, 'INVITATION_TO_FRIENDLY', u.name);
      ctx.reply(s, 'match_list_add', matchAdded(m, u));
      ctx.reply(s, 'create_match_success', {});
    },

    accept_match(s, d) {
      const u = ctx.me(s, d);
      if (!u) return;
      const m = getMatch(d, u);
      if (!m || m.state !== 'PENDING' || m.guest !== u.uuid) return ctx.reply(s, 'refresh_list', {});
      const wait = ctx.useStamina(u);
      if (wait !== null) return ctx.reply(s, 'accept_match_fail', { nextupdate: wait });
      ctx.startMatch(m, u.uuid);
      ctx.reply(s, 'attack_now', attackNow(m, u));
      notify(m.host, 'MATCH_ACCEPTED', u.name);
    },

    nudge_opponent(s, d) {
      const u = ctx.me(s, d);
      if (!u) return;
      if (d.opponent === u.uuid) return ctx.err(s, 'NUDGE_SELF');
      const m = getMatch(d, u);
      if (m) m.nudged[u.uuid] = true;
      ctx.reply(s, 'nudged_opponent', {});
      notify(m ? other(m, u.uuid) : d.opponent, 'NUDGE', u.name);
    },

    rematch_list(s, d) {
      const u = ctx.me(s, d);
      if (!u) return;
      const seen = new Map();
      for (const m of mine(u.uuid).filter((x) => x.state === 'ENDED')) {
        const o = other(m, u.uuid);
        const row = seen.get(o) || { win: 0, draw: 0, lost: 0 };
        const [a, b] = m.host === u.uuid ? [m.hostScore, m.guestScore] : [m.guestScore, m.hostScore];
        row[a > b ? 'win' : a < b ? 'lost' : 'draw']++;
        seen.set(o, row);
      }
      const list = [...seen].map(([o, row]) => Object.assign({ uuid: o, name: U(o).name, photo: U(o).photo, level: U(o).level }, row,
        { active: openBetween(u.uuid, o) || U(o).reset ? 0 : 1 }));
      ctx.reply(s, 'rematch_list', { list });
    },

    list_past_matches(s, d) {
      const u = ctx.me(s, d);
      if (!u) return;
      const list = mine(u.uuid).filter((m) => m.state === 'ENDED' && other(m, u.uuid) === d.opponent).map((m) => {
        const t = m.tournamentId && ctx.st.tournaments.find((x) => x.id === m.tournamentId);
        return Object.assign(record(m, u.uuid), { is_host: m.host === u.uuid ? 1 : 0, matchtype: m.type, name: t ? t.name : undefined });
      });
      ctx.reply(s, 'past_match_list', { list });
    },

    open_game(s, d) {
      const u = ctx.me(s, d);
      if (!u) return;
      const m = getMatch(d, u);
      if (!m || (m.state !== 'ACTIVE' && m.state !== 'PENDING')) return ctx.err(s, 'MATCH_EXPIRED');
      if (m.state === 'PENDING' || actorOf(m) !== u.uuid) return ctx.reply(s, 'refresh_list', {});
      const r = ensureRound(m);
      const q = r.q && r.q.uuid === u.uuid ? r.q : null;
      // A defender gets the open question again; an attacker who left it (e.g. after the power shot popup) picks a category again.
      if (q && q.state === 'open' && q.role === 'DEFEND') return ctx.reply(s, 'show_question', questionPayload(m, q));
      if (q && q.state === 'open') { stop(m, 'q'); q.state = 'dropped'; }
      if (q && q.state === 'window') { stop(m, 'sc'); resolve(m, q, false); return ctx.reply(s, 'refresh_list', {}); }
      if (m.phase === 'ATTACK') {
        if (r.confirmed) return ctx.reply(s, 'choose_category_now', { match_id: m.id, round_id: r.id, time_lapsed: m.minute });
        Object.assign(r, { spin: null, respun: false });
        stop(m, 'respin');
        return ctx.reply(s, 'attack_now', attackNow(m, u));
      }
      if (r.awaitQ2) { r.awaitQ2 = false; return askQuestion(m, u.uuid, 'DEFEND', 2, 'new'); }
      askQuestion(m, u.uuid, 'DEFEND', 1, 'new');
    },

    spin_event_wheel(s, d) {
      const u = ctx.me(s, d);
      if (!u) return;
      const m = getMatch(d, u);
      if (!m || m.state !== 'ACTIVE' || m.phase !== 'ATTACK' || m.attacker !== u.uuid) return ctx.err(s, 'MATCH_CANNOT_ATTACK');
      const r = ensureRound(m);
      if (r.confirmed) return;
      r.spin = spinPick(SPINS);
      r.inc = r.inc || Math.min(TURN_MIN, TOTAL - m.minute);
      spun(s, m);
    },

    spin_event_wheel_redo(s, d) {
      const u = ctx.me(s, d);
      if (!u) return;
      const m = getMatch(d, u);
      const r = m && m.round;
      if (!r || !r.spin || r.confirmed || m.attacker !== u.uuid) return ctx.err(s, 'MATCH_CANNOT_ATTACK');
      if (!r.respun) {
        if (u.coin < RESPIN_PRICE) return ctx.err(s, 'NOT_ENOUGH_COIN');
        u.coin -= RESPIN_PRICE;
        ctx.push(u, 'coin');
        r.respun = true;
        r.spin = spinPick(SPINS.filter((x) => x !== r.spin));
      }
      spun(s, m);
    },

    confirm_event_wheel(s, d) {
      const u = ctx.me(s, d);
      const m = u && getMatch(d, u);
      if (m && m.round && m.round.spin && m.attacker === u.uuid && m.state === 'ACTIVE') confirmRound(m);
    },

    list_question_category(s, d) {
      const u = ctx.me(s, d);
      const m = u && getMatch(d, u);
      ctx.reply(s, 'question_categories', { categories: CATS, wheelevent: (m && m.round && m.round.spin) || 'ATTACK' });
    },

    select_question_category(s, d) {
      const u = ctx.me(s, d);
      if (!u) return;
      const m = getMatch(d, u);
      const r = m && m.round;
      if (!r || m.state !== 'ACTIVE' || m.phase !== 'ATTACK' || m.attacker !== u.uuid) return ctx.reply(s, 'refresh_list', {});
      if (!r.confirmed) {
        if (!r.spin) Object.assign(r, { spin: 'ATTACK', inc: Math.min(TURN_MIN, TOTAL - m.minute) });
        confirmRound(m);
        if (m.round !== r) return ctx.reply(s, 'refresh_list', {});
      }
      r.category = CATS.some((c) => c.id === Number(d.category)) ? Number(d.category) : pick(CATS).id;
      askQuestion(m, u.uuid, 'ATTACK', 1, 'new');
    },

    answer_question(s, d) {
      const u = ctx.me(s, d);
      if (!u) return;
      const m = getMatch(d, u);
      const r = m && m.round;
      const q = r && r.q;
      if (!q || q.uuid !== u.uuid || q.state !== 'open') {
        return ctx.reply(s, 'checked_answer', { correct: 0, questionnum: Number(d.questionnum) || 1, answer: q ? q.answer : '',
          powershot: r && r.powershot ? 1 : 0, round_ended: true, secondchanceprice: SC_PRICE });
      }
      stop(m, 'q');
      q.state = 'answered';
      const correct = norm(d.answer) === norm(q.answer);
      const waits = (!correct && q.secondchance === 0 && u.coin >= SC_PRICE) || (correct && q.role === 'DEFEND' && r.powershot && q.num === 1);
      ctx.reply(s, 'checked_answer', { correct: correct ? 1 : 0, questionnum: q.num, answer: q.answer, powershot: r.powershot ? 1 : 0,
        round_ended: !waits, secondchanceprice: SC_PRICE });
      answered(m, q, correct);
    },

    use_cheat(s, d) {
      const u = ctx.me(s, d);
      if (!u) return;
      const m = getMatch(d, u);
      const r = m && m.round;
      const q = r && r.q;
      const code = String(d.cheat || '').toUpperCase();
      if (!q || q.uuid !== u.uuid || q.state !== 'open' || !PRICE[code] || q.used.includes(code)) return;
      if ((code === 'POWER' && (q.role !== 'ATTACK' || r.spin === 'PENALTY')) || (code === 'SKIP' && q.secondchance)) return;
      if (u.coin < PRICE[code]) return ctx.err(s, 'NOT_ENOUGH_COIN');
      u.coin -= PRICE[code];
      ctx.push(u, 'coin');
      q.used.push(code);
      if (code === 'HALF') ctx.reply(s, 'cheat_eliminate', { options: shuffle(q.options.filter((o) => o !== q.answer)).slice(0, 2) });
      else if (code === 'EXTEND') { q.remaining += EXTRA_SECS; ctx.reply(s, 'cheat_extend', { extratime: EXTRA_SECS }); }
      else if (code === 'POWER') { r.powershot = true; ctx.reply(s, 'cheat_power', {}); }
      else askQuestion(m, u.uuid, q.role, q.num, 'skip');
    },

    buy_secondchance(s, d) {
      const u = ctx.me(s, d);
      if (!u) return;
      const m = getMatch(d, u);
      const q = m && m.round && m.round.q;
      if (!q || q.uuid !== u.uuid || q.state !== 'window') return;
      if (u.coin < SC_PRICE) return ctx.err(s, 'NOT_ENOUGH_COIN');
      u.coin -= SC_PRICE;
      ctx.push(u, 'coin');
      stop(m, 'sc');
      askQuestion(m, u.uuid, q.role, q.num, 'same');
    },

    skip_secondchance(s, d) {
      const u = ctx.me(s, d);
      const m = u && getMatch(d, u);
      const q = m && m.round && m.round.q;
      if (q && q.uuid === u.uuid && q.state === 'window') { stop(m, 'sc'); resolve(m, q, false); }
    },

    confirm_continue() {},

    get_powershot_question(s, d) {
      const u = ctx.me(s, d);
      if (!u) return;
      const m = getMatch(d, u);
      const r = m && m.round;
      if (r && r.awaitQ2 && r.defender === u.uuid) { r.awaitQ2 = false; askQuestion(m, u.uuid, 'DEFEND', 2, 'new'); }
    },

    get_match_result(s, d) {
      const u = ctx.me(s, d);
      const m = u && getMatch(d, u);
      if (m) ctx.reply(s, 'match_result', record(m, u.uuid));
    },

    get_unfinished_match_result(s, d) {
      const u = ctx.me(s, d);
      if (!u) return;
      const m = getMatch(d, u);
      ctx.reply(s, 'unfinished_match_result', m ? record(m, u.uuid) : { user_score: 0, opponent_score: 0, started: '', ticker: '' });
    },

    acknowledge_match_end(s, d) {
      const u = ctx.me(s, d);
      const m = u && getMatch(d, u);
      if (!m || m.state !== 'ENDED') return;
      m.ack[u.uuid] = true;
      if (m.walkover) ctx.reply(s, 'refresh_list', {});
    },
  };
};
