// Plain stand-in for the game's Node.js server, the rest: profiles, honours, achievements,
// leaderboards and their prizes, tournaments (schedules, enrolment, fixtures, league tables,
// prizes), store listing, banners.
'use strict';

const H = 3600 * 1000;
const D = 24 * H;
const HONOURS = [
  { name: 'Friendly Winner', icon: 'trophy/friendly', shadow: 'trophy/friendly_shadow', count: (u) => u.stats.won },
  { name: 'Tournament Champion', icon: 'trophy/champion', shadow: 'trophy/champion_shadow', count: (u) => u.titles.length },
  { name: 'Golden Boot', icon: 'trophy/shoeunlocklabel', shadow: 'trophy/shoe_shadow', count: (u) => u.boots || 0 },
  { name: 'Safe Hands', icon: 'trophy/gloveunlocklabel', shadow: 'trophy/glove_shadow', count: (u) => (u.stats.saves >= 10 ? 1 : 0) },
];
const ACHIEVEMENTS = [
  { badge: 'badge/goal_scorer', label: 'Goal Scorer', stat: 'goals', targets: [1, 10, 50], reward: 50, unit: 'COIN' },
  { badge: 'badge/winner', label: 'Winner', stat: 'won', targets: [1, 5, 25], reward: 100, unit: 'COIN' },
  { badge: 'badge/safe_hands', label: 'Safe Hands', stat: 'saves', targets: [1, 10, 50], reward: 50, unit: 'COIN' },
  { badge: 'badge/regular', label: 'Regular', stat: 'played', targets: [1, 10, 50], reward: 5, unit: 'CASH' },
];
const BOARDS = [['goal', 'goal', 'GOAL'], ['won', 'won', 'WON'], ['saved', 'save', 'GOALSAVED']]; // reply key, event kind, prize category
const STORE = [
  { category: 'STAMINA', items: [{ name: '5 Stamina', code: 'stamina_5', promotion: 0, package: [{ unit: 'STAMINA', qty: '5' }] }] },
  { category: 'COIN', items: [{ name: '500 Coins', code: 'coin_500', promotion: 0, package: [{ unit: 'COIN', qty: '500' }] },
    { name: '1200 Coins', code: 'coin_1200', promotion: 1, package: [{ unit: 'COIN', qty: '1200' }] }] },
  { category: 'CASH', items: [{ name: '50 Cash', code: 'cash_50', promotion: 0, package: [{ unit: 'CASH', qty: '50' }] },
    { name: '120 Cash', code: 'cash_120', promotion: 0, package: [{ unit: 'CASH', qty: '120' }] }] },
  // A package of more than one unit is a bundle, shown on the season pass page.
  { category: 'PASS', items: [{ name: 'Season Pass', code: 'season_pass', promotion: 0,
    package: [{ unit: 'CASH', qty: '100' }, { unit: 'COIN', qty: '2000' }, { unit: 'STAMINA', qty: '10' }] }] },
  { category: 'BUNDLE', items: [{ name: 'Starter Bundle', code: 'bundle_starter', promotion: 1,
    package: [{ unit: 'COIN', qty: '1000' }, { unit: 'CASH', qty: '50' }] }] },
];

module.exports = (ctx) => {
  const U = (id) => ctx.st.users.get(id);
  const pad = (n) => String(n).padStart(2, '0');
  const tour = (id) => ctx.st.tournaments.find((t) => t.id === Number(id));

  ctx.trophies = (u) => HONOURS.map((h) => ({ name: h.name, icon: h.icon, count: h.count(u) })).filter((h) => h.count > 0);

  ctx.checkAchievements = (u) => {
    if (!u || u.bot) return;
    for (const a of ACHIEVEMENTS) {
      const lvl = a.targets.filter((x) => u.stats[a.stat] >= x).length;
      if (lvl <= (u.ach[a.label] || 0)) continue;
      u.ach[a.label] = lvl;
      ctx.grant(u, a.unit, a.reward);
      ctx.toUser(u.uuid, 'notification', { code: 'ACHIEVEMENT_UNLOCKED', params: {} });
    }
  };

  const lastmatch = (u) => (u.last.length ? u.last.join(' ') : null);
  const score = (u, kind, since) => u.events.filter((e) => e.k === kind && e.t >= since).length;
  const ranked = (kind, since) => [...ctx.st.users.values()].filter((u) => u.name && !u.reset)
    .map((u) => ({ u, score: score(u, kind, since) })).filter((r) => r.score > 0).sort((a, b) => b.score - a.score);

  // Tournament schedule: status, next action and the time it happens, from the tournament's dates.
  ctx.tourStatus = (t) => {
    const now = Date.now();
    if (now < t.enrolStart) return { status: 'WAITINGTOENROL', next: 'ENROLMENTSTART', at: t.enrolStart };
    if (now < t.enrolEnd) return { status: 'OPENFORENROL', next: 'ENROLMENTEND', at: t.enrolEnd };
    if (now < t.start) return { status: 'WAITINGTOSTART', next: 'GAMESTART', at: t.start };
    if (now < t.end) return { status: 'PLAYING', next: 'END', at: t.end };
    return { status: 'ENDED', next: null, at: null };
  };

  function countdown(at) {
    if (!at) return '0';
    const sec = Math.max(1, Math.ceil((at - Date.now()) / 1000));
    return sec >= 86400 ? `${pad(Math.floor(sec / 86400))}:${ctx.hms(sec % 86400)}` : ctx.hms(sec);
  }

  const prizes = (t) => [t.rewardqty, Math.floor(t.rewardqty / 2), Math.floor(t.rewardqty / 4)];
  const tourMatches = (t) => [...ctx.st.matches.values()].filter((m) => m.tournamentId === t.id);

  function tourJson(t, u) {
    const s = ctx.tourStatus(t);
    const champ = U(t.champion);
    const notes = ['Champion', 'Runner-up', 'Third place'];
    return {
      id: t.id, name: t.name, minlevel: t.minlevel, fee: t.fee, feeunit: t.feeunit, status: s.status, joined: t.players.includes(u.uuid) ? 1 : 0,
      banner: ctx.img(`tournament_${t.id}.png`), rules: t.rules, rewardqty: t.rewardqty, rewardunit: t.rewardunit,
      nextaction: s.next || undefined, shortdescription: t.description, countdown: countdown(s.at),
      rewards: prizes(t).map((q, i) => ({ for: String(i + 1), unit: t.rewardunit, label: `${q} ${t.rewardunit}`, note: notes[i] })),
      champion: champ ? { name: champ.name, authname: champ.authname || '', country: champ.country, photo: champ.photo } : undefined,
      trophysmall: 'trophy/cup_small',
      pendingmatches: tourMatches(t).filter((m) => m.state === 'ACTIVE' && ctx.listItem(m, u.uuid).action_needed === 1).length,
    };
  }

  function leagueRows(t) {
    const rows = t.players.map((p) => ({ uuid: p, name: U(p).name, photo: U(p).photo, played: 0, won: 0, draw: 0, lost: 0, gf: 0, ga: 0 }));
    for (const m of tourMatches(t).filter((x) => x.state === 'ENDED')) {
      for (const [p, a, b] of [[m.host, m.hostScore, m.guestScore], [m.guest, m.guestScore, m.hostScore]]) {
        const r = rows.find((x) => x.uuid === p);
        if (!r) continue;
        r.played++;
        r[a > b ? 'won' : a < b ? 'lost' : 'draw']++;
        r.gf += a;
        r.ga += b;
      }
    }
    return rows.map((r) => Object.assign(r, { goalscored: r.gf, goaldifference: r.gf - r.ga, point: r.won * 3 + r.draw }))
      .sort((a, b) => b.point - a.point || b.goaldifference - a.goaldifference || b.gf - a.gf)
      .map((r, i) => Object.assign(r, { rank: i + 1 }));
  }
  const rowJson = (r) => ({ name: r.name, photo: r.photo, rank: r.rank, played: r.played, won: r.won, draw: r.draw, lost: r.lost,
    goalscored: r.goalscored, goaldifference: r.goaldifference, point: r.point });

  // Fixtures: every enrolled player meets every other once; two stand-ins play theirs at once.
  function startTournament(t) {
    t.started = true;
    const p = t.players;
    for (let i = 0; i < p.length; i++) {
      for (let j = i + 1; j < p.length; j++) {
        const [host, guest] = (i + j) % 2 ? [p[i], p[j]] : [p[j], p[i]];
        const m = ctx.newMatch(host, guest, 'TOURNAMENT', t.id);
        ctx.startMatch(m, host, 'ATTACK_NOW');
        if (U(host).bot && U(guest).bot) ctx.playOut(m);
      }
    }
  }

  // Ends open fixtures, crowns the champion, queues the prizes and tells the enrolled players.
  function finishTournament(t) {
    t.done = true;
    for (const m of tourMatches(t)) if (m.state === 'ACTIVE') ctx.endMatch(m);
    const rows = leagueRows(t);
    if (!rows.length) return;
    t.champion = rows[0].uuid;
    U(t.champion).titles.push(t.name);
    const won = (u, category, qty, trophy) => {
      u.unclaimed.push({ kind: 'tournament', data: { tournamentid: t.id, tournamentname: t.name, season: String(t.season),
        category, trophy: trophy || '', rewardtype: t.rewardunit, rewardqty: qty } });
    };
    prizes(t).forEach((qty, i) => { const u = rows[i] && U(rows[i].uuid); if (u && !u.bot) won(u, String(i + 1), qty, i === 0 ? 'trophy/cup_big' : ''); });
    const boot = rows.slice().sort((a, b) => b.gf - a.gf)[0];
    if (boot && boot.gf > 0) { const u = U(boot.uuid); u.boots = (u.boots || 0) + 1; if (!u.bot) won(u, 'GOLDENBOOT', 100); }
    for (const p of t.players.map(U).filter((u) => !u.bot)) {
      ctx.toUser(p.uuid, 'tournament_ended', { tournamentid: t.id });
      ctx.deliverRewards(p);
    }
  }

  function tick() {
    for (const t of ctx.st.tournaments) {
      const s = ctx.tourStatus(t).status;
      if ((s === 'PLAYING' || s === 'ENDED') && !t.started) startTournament(t);
      if (s === 'ENDED' && !t.done) finishTournament(t);
    }
  }

  // Dates sit a few seconds off whole days (as a calendar's do): the client takes a countdown of
  // exactly N days ("DD:00:00:00") for a stale one and asks for the list again.
  const skewed = () => Date.now() - 17 * 1000;

  ctx.onReset.push(() => {
    const now = skewed();
    const bots = (n) => Array.from({ length: n }, () => ctx.makeBot().uuid);
    const mk = (o) => Object.assign({ season: 1, minlevel: 1, fee: 10, feeunit: 'COIN', rewardqty: 500, rewardunit: 'COIN', players: [],
      champion: null, started: false, done: false, rules: 'Every player meets every other player once. A win is worth 3 points, a draw 1.',
      description: 'A league among the enrolled teams.' }, o);
    ctx.st.tournaments = [
      mk({ id: 1, name: 'Rookie Cup', enrolStart: now - H, enrolEnd: now + 10 * 60 * 1000, start: now + 11 * 60 * 1000, end: now + 2 * D, players: bots(3) }),
      mk({ id: 2, name: 'Pro League', minlevel: 5, fee: 20, feeunit: 'CASH', rewardqty: 100, rewardunit: 'CASH',
        enrolStart: now - H, enrolEnd: now + D + 5 * H, start: now + 2 * D, end: now + 5 * D, players: bots(3) }),
      mk({ id: 3, name: 'Gold Cup', fee: 1000, feeunit: 'CASH', rewardqty: 2000, rewardunit: 'CASH',
        enrolStart: now - H, enrolEnd: now + 3 * D, start: now + 4 * D, end: now + 6 * D, players: bots(2) }),
      mk({ id: 4, name: 'Masters Cup', enrolStart: now - 3 * D, enrolEnd: now - 2 * D, start: now - D, end: now + D, players: bots(4) }),
      mk({ id: 5, name: 'Spring Cup', enrolStart: now - 2 * D, enrolEnd: now - H, start: now + 5 * H, end: now + 3 * D, players: bots(3) }),
      mk({ id: 6, name: 'Winter Cup', enrolStart: now + 2 * D, enrolEnd: now + 3 * D, start: now + 4 * D, end: now + 6 * D }),
      mk({ id: 7, name: 'Autumn Cup', enrolStart: now - 9 * D, enrolEnd: now - 8 * D, start: now - 7 * D, end: now - D, players: bots(4) }),
    ];
    tick();
    ctx.every(tick, 1000);
  });

  // Control: POST /_tournament {id, status} moves a tournament's dates so that it is in that status now.
  ctx.control['/_tournament'] = (b) => {
    const t = tour(b.id);
    if (!t) return { error: 'unknown tournament' };
    const now = skewed();
    const at = {
      WAITINGTOENROL: [now + D, now + 2 * D, now + 3 * D, now + 5 * D],
      OPENFORENROL: [now - H, now + D, now + D + H, now + 3 * D],
      WAITINGTOSTART: [now - 2 * H, now - 1000, now + H, now + 2 * D],
      PLAYING: [now - 2 * D, now - D, now - 1000, now + D],
      ENDED: [Math.min(t.enrolStart, now - 3 * D), Math.min(t.enrolEnd, now - 2 * D), Math.min(t.start, now - D), now - 1000],
    }[b.status];
    if (!at) return { error: 'unknown status' };
    [t.enrolStart, t.enrolEnd, t.start, t.end] = at;
    tick();
    return { id: t.id, status: ctx.tourStatus(t).status };
  };

  // Control: POST /_leaderboard_close {period?} awards the past week's top three players (stand-ins
  // excluded) of each board.
  ctx.control['/_leaderboard_close'] = (b) => {
    const period = b.period || 'WEEK ' + ctx.fmt(Date.now()).slice(0, 10);
    const awarded = [];
    for (const [, kind, category] of BOARDS) {
      ranked(kind, Date.now() - 7 * D).filter((r) => !r.u.bot).slice(0, 3).forEach((r, i) => {
        const data = { rewardtype: 'COIN', category, rewardqty: [300, 200, 100][i], rank: i + 1, period };
        r.u.unclaimed.push({ kind: 'leaderboard', data });
        awarded.push(Object.assign({ uuid: r.u.uuid }, data));
      });
    }
    for (const uuid of new Set(awarded.map((a) => a.uuid))) ctx.deliverRewards(U(uuid));
    return { period, awarded };
  };

  function claim(u, kind, test) {
    const i = u.unclaimed.findIndex((r) => r.kind === kind && test(r.data));
    if (i < 0) return;
    const r = u.unclaimed.splice(i, 1)[0].data;
    ctx.grant(u, r.rewardtype, r.rewardqty);
  }

  return {
    get_profile(s, d) {
      const me = ctx.me(s, d);
      if (!me) return;
      const u = U(d.user) || me;
      const trophies = ctx.trophies(u).map((t) => ({ img: t.icon, count: t.count }));
      const base = { name: u.name, authname: u.authname || '', locale: u.locale, level: u.level, played: u.stats.played, won: u.stats.won,
        draw: u.stats.draw, lost: u.stats.lost, photo: u.photo, lastmatch: lastmatch(u), trophies };
      if (u.uuid === me.uuid) ctx.reply(s, 'profile_my', Object.assign({ uuid: u.uuid, exppoint: u.exp, maxexppoint: ctx.maxPoints(u) }, base));
      else ctx.reply(s, 'profile_other', Object.assign({ display: u.uuid }, base));
    },

    list_honour(s, d) {
      const u = U(d.user) || ctx.me(s, d);
      if (!u) return;
      ctx.reply(s, 'honours_list', { trophies: HONOURS.map((h) => ({ name: h.name, count: h.count(u), shadow: h.shadow, icon: h.icon })) });
    },

    get_achievement(s, d) {
      const u = U(d.uuid) || ctx.me(s, d);
      if (!u) return;
      const list = ACHIEVEMENTS.map((a) => {
        const v = u.stats[a.stat];
        const lvl = a.targets.filter((x) => v >= x).length;
        return { badge: a.badge, label: a.label, reward: a.reward, rewardunit: a.unit, totallevel: a.targets.length, achievedlevel: lvl,
          nexttarget: a.targets[Math.min(lvl, a.targets.length - 1)], achievedtarget: v };
      });
      ctx.reply(s, 'achievement_list', { list });
    },

    get_leaderboard(s, d) {
      const u = ctx.me(s, d);
      if (!u) return;
      const now = new Date();
      const since = d.timeframe === 'ALL' ? 0 : new Date(now.getFullYear(), now.getMonth(), 1).getTime();
      const out = {};
      for (const [key, kind] of BOARDS) {
        const rows = ranked(kind, since);
        const mine = rows.findIndex((r) => r.u.uuid === u.uuid);
        out[key] = { top: rows.slice(0, 10).map((r) => ({ name: r.u.name, photo: r.u.photo, score: r.score })),
          userrank: mine + 1, userscore: score(u, kind, since) };
      }
      ctx.reply(s, 'leaderboard', out);
    },

    claim_leaderboard(s, d) {
      const u = ctx.me(s, d);
      if (!u) return;
      claim(u, 'leaderboard', (r) => r.period === d.period && String(r.rank) === String(d.rank) && (!d.category || r.category === d.category));
      ctx.reply(s, 'leaderboard_claimed', {});
    },

    claim_tournament(s, d) {
      const u = ctx.me(s, d);
      if (!u) return;
      claim(u, 'tournament', (r) => String(r.tournamentid) === String(d.tournament) && String(r.category) === String(d.rank));
      ctx.reply(s, 'tournament_claimed', {});
    },

    list_tournament(s, d) {
      const u = ctx.me(s, d);
      if (u) ctx.reply(s, 'tournament_list', { list: ctx.st.tournaments.map((t) => tourJson(t, u)) });
    },

    get_tournament_details(s, d) {
      const u = ctx.me(s, d);
      if (!u) return;
      const t = tour(d.tournamentid);
      if (!t) return ctx.err(s, 'TOURNAMENT_NOT_FOUND');
      const detail = tourJson(t, u);
      ctx.reply(s, 'tournament_detail', { detail });
      if (detail.joined && (detail.status === 'PLAYING' || detail.status === 'ENDED')) {
        const list = tourMatches(t).filter((m) => m.host === u.uuid || m.guest === u.uuid).map((m) => ctx.listItem(m, u.uuid));
        ctx.reply(s, 'tournament_match_list', { type: 'ACTIVE', list });
      }
    },

    join_tournament(s, d) {
      const u = ctx.me(s, d);
      if (!u) return;
      const t = tour(d.tournament);
      if (!t) return ctx.err(s, 'TOURNAMENT_NOT_FOUND');
      if (t.players.includes(u.uuid)) return ctx.reply(s, 'enrolled_tournament', { id: t.id });
      const st = ctx.tourStatus(t).status;
      if (st === 'WAITINGTOENROL') return ctx.err(s, 'TOURNAMENT_ENROLMENT_NOT_STARTED');
      if (st !== 'OPENFORENROL') return ctx.err(s, 'TOURNAMENT_ENROLMENT_ENDED');
      if (u.level < t.minlevel) return ctx.err(s, 'TOURNAMENT_LEVEL_TOO_LOW');
      const purse = t.feeunit === 'CASH' ? 'cash' : 'coin';
      if (u[purse] < t.fee) return ctx.err(s, t.feeunit === 'CASH' ? 'NOT_ENOUGH_CASH' : 'NOT_ENOUGH_COIN');
      u[purse] -= t.fee;
      ctx.push(u, purse);
      t.players.push(u.uuid);
      if (d.country && !u.country) u.country = d.country;
      ctx.reply(s, 'enrolled_tournament', { id: t.id });
    },

    get_league_table(s, d) {
      const u = ctx.me(s, d);
      if (!u) return;
      const t = tour(d.tournament_id);
      if (!t) return ctx.err(s, 'TOURNAMENT_NOT_FOUND');
      const rows = leagueRows(t);
      const own = rows.find((r) => r.uuid === u.uuid);
      ctx.reply(s, 'leaguetable', { top: rows.slice(0, 20).map(rowJson), category: ctx.tourStatus(t).status === 'ENDED' ? 'ENDED' : 'CURRENT',
        user: own ? rowJson(own) : { name: u.name, photo: u.photo, rank: 0, played: 0, won: 0, draw: 0, lost: 0, goalscored: 0, goaldifference: 0, point: 0 } });
    },

    store_list(s) {
      ctx.reply(s, 'store_items', { list: STORE });
    },

    // The stand-in cannot verify a payment, so a purchase report grants nothing.
    store_buy(s) {
      ctx.reply(s, 'item_bought', { status: 'NOT_VERIFIED' });
    },

    list_banner(s) {
      ctx.reply(s, 'banner_list', { list: [
        { id: 1, category: 'EXTERNAL', visual: ctx.img('banner_news.png'), link: 'https://example.com/news' },
        { id: 2, category: 'STORE', visual: ctx.img('banner_store.png'), link: '' },
        { id: 3, category: 'TOURNAMENT', visual: ctx.img('banner_tournament.png'), link: '1' },
      ] });
    },
  };
};
